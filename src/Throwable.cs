/*
 * Throws the item held in an equipped slot on right click. It lowers that slot's count, spawns
 * ThrowableObject in front of the player and pushes it along the camera's facing. A short timer
 * must run out before each throw.
 */
using UnityEngine;

public class Throwable : MonoBehaviour
{
    public Slot slot;
    public GameObject ThrowableObject;
    public float force;
    AnimControl ac;
    public bool LightExplosive;
    bool canFire;
    float timer;

    void Start()
    {
        slot = GetComponentInParent<Slot>();
        ac = FindObjectOfType<AnimControl>();
        canFire = false;
        timer = 0.01f;
    }
    void Update()
    {
        // timer is reset to 0.01 after each throw, and canFire is updated before the click check,
        // so two throws need at least one frame between them.
        if(timer > 0)
        {
            timer -= Time.deltaTime;
            canFire = false;
        }
        else if(timer <= 0)
        {
            canFire = true;
        }
        if (Input.GetMouseButtonDown(1) && ac.attackCooldown >= 0 && slot.IsEquipped && canFire)
        {
            // Slot.Update clears the slot once this count reaches zero.
            PlayerLocManager.Player.GetComponent<Inventory>().amountPerSlot[slot.i]--;
            var spawn = PlayerLocManager.Player.position + PlayerLocManager.Player.forward + new Vector3(0, 1, 0);
            var spawned = Instantiate(ThrowableObject, spawn, Quaternion.identity);
            if(LightExplosive)
            {
                spawned.GetComponent<Explosive>().PublicCountdown();
            }
            spawned.GetComponent<Rigidbody>().AddForce(Camera.main.transform.forward * force);
            timer = 0.01f;
        }
    }
}
