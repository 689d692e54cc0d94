/*
 * Player values kept as static fields shared game-wide, with no per-instance state.
 */
using UnityEngine;


public class PlayerStats 
{ 
    public static float health;

    public static float PlayerRockDamage;
    public static float PlayerEnemyDamage;
    public static float PlayerTreeDamage;

    public static Vector3 PlayerPos;
    public static int PlayerHealth;
}
