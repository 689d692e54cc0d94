/*
 * Adds an upward force when the Jump button is pressed while the linked GroundCheck reports
 * grounded, then raises Jumped.
 */
using System;
using UnityEngine;

public class Jump : MonoBehaviour
{
    public float jumpStrength = 2;

    [SerializeField]
    private GroundCheck groundCheck;

    public event Action Jumped;

    private Rigidbody rigidbody;

    /// <summary>
    /// Reuses a GroundCheck found on this object or its children, or builds a new one under this
    /// transform.
    /// </summary>
    private void Reset()
    {
        groundCheck = GetComponentInChildren<GroundCheck>();
        if (!groundCheck)
        {
            groundCheck = GroundCheck.Create(transform);
        }
    }

    private void Awake()
    {
        rigidbody = GetComponent<Rigidbody>();
    }

    private void LateUpdate()
    {
        if (Input.GetButtonDown("Jump") && groundCheck.isGrounded)
        {
            // The factor of 100 scales jumpStrength, so a jumpStrength of 2 gives an upward force
            // of 200.
            rigidbody.AddForce(Vector3.up * 100 * jumpStrength);
            Jumped?.Invoke();
        }
    }
}
