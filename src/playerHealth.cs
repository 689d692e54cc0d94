using System;
using UnityEngine;
/// <summary>
/// Class <c>playerHealth</c> holds info about a player character's health
/// </summary>
public class playerHealth : MonoBehaviour {
    public float currentHeath; // amount of health
    public float MaxHealth;
    Animator Anim; // ref to Animator
    public Animator handAnim; // ref to Animator
    public UnityEngine.UI.Slider slider; // healthbar
    public float deathForce; // the amount of force to apply on your body when you die
    public Transform RespawnPos; // pos to respawn at when you die

    public GameObject DiedMenu;
    private void Start () {
        this.currentHeath = MaxHealth;
        this.slider.maxValue = MaxHealth;
        this.slider.value = MaxHealth;
        this.Anim = this.GetComponentInChildren<Animator> ();
    }

    /// <summary>
    /// Health has no lower bound here, so it can go negative, and Die runs again on every hit while
    /// health stays at or below zero.
    /// </summary>
    public void TakeDamage (float amount) {

        this.currentHeath -= amount;

        if (this.currentHeath <= 0) {
            this.Die ();
        }
    }

    public void Heal (float amount) {
        this.currentHeath += amount;

        // Keeps health between 0 and MaxHealth, so healing past the maximum is cut off.
        this.currentHeath = Mathf.Clamp (this.currentHeath, 0f, this.MaxHealth);
    }
    void Die () {
        this.Anim.SetTrigger ("Die");
        this.handAnim.SetTrigger ("Die");
        Rigidbody rb = this.GetComponent<Rigidbody>();
        // Rotation is unfrozen so the torque can tip the body over; ResetPlayerHealth freezes it
        // again.
        rb.constraints = RigidbodyConstraints.None;
        rb.AddTorque(UnityEngine.Random.insideUnitSphere * deathForce);
        

        this.GetComponentInChildren<FirstPersonLook> ().enabled = false;
        this.GetComponent<FirstPersonMovement> ().enabled = false;
        this.GetComponent<Jump> ().enabled = false;
        this.GetComponent<Inventory>().enabled = false;
        this.DiedMenu.SetActive(true);
        // The cursor is unlocked and shown so the death menu can be clicked.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
    public void ResetPlayerHealth () {
        this.Anim.SetTrigger ("Un-Die");
        this.handAnim.SetTrigger("Un-Die");
        // Respawns at full health, however far below zero the last hit left it.
        this.currentHeath = this.MaxHealth;
        this.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;

        this.GetComponentInChildren<FirstPersonLook>().enabled = true;
        this.GetComponent<FirstPersonMovement>().enabled = true;
        this.GetComponent<Jump>().enabled = true;
        this.GetComponent<Inventory>().enabled = true;
        // Clears the tilt left by the death torque.
        this.transform.rotation = Quaternion.identity;
        this.transform.position = this.RespawnPos.position;
        this.DiedMenu.SetActive(false);
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        
    }
    private void Update () {
        // The slider follows health every frame and holds it within its own min and max.
        this.slider.value = this.currentHeath;
    }
}
