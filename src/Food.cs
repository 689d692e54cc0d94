/*
 * On right click, uses up one item from the equipped food stack and heals the player by a random
 * amount from healthHealedRange. If the roll is negative, it damages them instead.
 */
using UnityEngine;

public class Food : MonoBehaviour
{

    [Header("Effects")]
    public Vector2 healthHealedRange;
    public Slot slot;

    AnimControl ac;

    bool canFire;
    float timer;

    private void Start()
    {
        slot = GetComponentInParent<Slot>();
        ac = FindObjectOfType<AnimControl>();

        canFire = false;
        // Use stays blocked until this timer runs out, which is at least one frame after Start.
        timer = 0.01f;
    }

    private void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            canFire = false;
        }
        else if (timer <= 0)
        {
            canFire = true;
        }

        // attackCooldown only has to be non-negative. The slot's index picks which inventory count
        // goes down.
        if (Input.GetMouseButtonDown(1) && ac.attackCooldown >= 0 && slot.IsEquipped && canFire)
        {
            PlayerLocManager.Player.GetComponent<Inventory>().amountPerSlot[slot.i]--;

            float healthHealed = Random.Range(healthHealedRange.x, healthHealedRange.y);

            if (healthHealed < 0)
            {
                // A negative roll hurts by its size.
                FindObjectOfType<playerHealth>().TakeDamage(-healthHealed);
            }

            if (healthHealed >= 0)
            {
                FindObjectOfType<playerHealth>().Heal(healthHealed);
            }
        }
    }
}
