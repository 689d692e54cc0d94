/*
 * Drives the body and hand animators from ground and movement state each frame, and runs a mouse
 * attack with a 0.6 second cooldown that counts down on a slider shown only while the cooldown
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimControl : MonoBehaviour
{
    public Animator Anim;
    public Animator HandAnim;
    public GroundCheck GC;
    public FirstPersonMovement FP;

    public float attackCooldown;
    public Slider slider;

    void Start()
    {
        // Start replaces any inspector links for GC, Anim and FP, so Anim becomes the first
        // Animator found on this object or its children.
        GC = GetComponentInChildren<GroundCheck>();
        Anim = GetComponentInChildren<Animator>();
        FP = GetComponent<FirstPersonMovement>();

        slider.gameObject.SetActive(false);
    }

    void Update()
    {
        Anim.SetBool("IsFalling", !GC.isGrounded);
        Anim.SetBool("IsRunning", FP.IsMoving);

        HandAnim.SetBool("IsFalling", !GC.isGrounded);
        HandAnim.SetBool("IsWalking", FP.IsMoving);

        if(Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            if(attackCooldown <= 0)
            {
                HandAnim.SetTrigger("Attack");
                attackCooldown = 0.6f;
                slider.gameObject.SetActive(true);
            }
        }

        if(attackCooldown > 0)
        {
            attackCooldown -= Time.deltaTime;
            slider.value = attackCooldown;
        }
        else if(attackCooldown <= 0)
        {
            slider.gameObject.SetActive(false);
        }
    }
}
