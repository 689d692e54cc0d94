/*
 * Runs a configurable UnityEvent when the player is within 3 units of this object and either
 * clicks it or presses F while the mouse is over it, optionally firing animator triggers too.
 * Start caches the Player-tagged transform, which both mouse handlers read for the distance check.
 */
using UnityEngine;
using UnityEngine.Events;

public class MultiPurposeButton : MonoBehaviour
{
    public bool Interactible;
    public UnityEvent TheEvent;
    public enum InputToUse {Click, key_F};
    public InputToUse input;
    private Transform player;

    [Header("Animations")]
    public bool PlayAnim;
    public Animator[] anims;
    public string[] triggers;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void OnMouseOver()
    {
        if(input == InputToUse.key_F)
        {
            if(Input.GetKeyDown(KeyCode.F))
            {
                if(Vector3.Distance(transform.position, player.position) <= 3)
                {
                    TheEvent.Invoke();
                    if(PlayAnim == true)
                    {
                        Anims();
                    }
                }
            }
        }
    }

    void OnMouseDown()
    {
        if(input == InputToUse.Click)
        {
            if(Vector3.Distance(transform.position, player.position) <= 3)
            {
                TheEvent.Invoke();
                if(PlayAnim == true)
                {
                    Anims();
                    
                }
            }
        }
    }

    void Anims()
    {
        // Pairs anims and triggers by index, so triggers needs at least as many entries as anims.
        for(int i = 0; i < anims.Length; i++)
        {
            anims[i].SetTrigger(triggers[i]);
        }
    }
}
