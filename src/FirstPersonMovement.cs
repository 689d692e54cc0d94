/*
 * Moves a Rigidbody each physics step from raw horizontal and vertical axis input, easing toward a
 * target velocity and applying it as a position change in the object's local frame; holding Left
 * Shift while IsUnderwater adds upward velocity.
 */
using UnityEngine;

public class FirstPersonMovement : MonoBehaviour
{
    public float speed = 5;

    public bool CanMove = true;

    public Rigidbody rb;

    public bool IsMoving;

    public bool IsUnderwater;

    public float swimSpeed;

    [HideInInspector]
    public float inputX;
    [HideInInspector]
    public float inputY;

    Vector3 smoothMoveVelocity;
    Vector3 moveAmount;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }
    
    void FixedUpdate()
    {
        inputX = Input.GetAxisRaw("Horizontal");
        inputY = Input.GetAxisRaw("Vertical");

        bool xMov = !Mathf.Approximately(inputX, 0.0f);
        bool zMov = !Mathf.Approximately(inputY, 0.0f);

        IsMoving = xMov || zMov;

        // Normalizing keeps diagonals from being faster: input (1,1) becomes length 1, so speed 5
        // gives magnitude 5 rather than about 7.07.
        Vector3 targetMoveAmount = new Vector3(inputX, 0, inputY).normalized * speed;
        // The damping runs even when CanMove is false, so movement resumes at the already eased
        // amount.
        moveAmount = Vector3.SmoothDamp(moveAmount, targetMoveAmount, ref smoothMoveVelocity, .15f);

        if (CanMove)
        {
            Vector3 localMove = transform.TransformDirection(moveAmount) * Time.fixedDeltaTime;
            rb.MovePosition(rb.position + localMove);
        }

        if (IsUnderwater && Input.GetKey(KeyCode.LeftShift))
        {
            // Adds swimSpeed to vertical velocity on every step the key is held, so the additions
            // accumulate.
            rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y + swimSpeed,rb.velocity.z);
        }
    }
}
