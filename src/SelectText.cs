/*
 * Shows a message for three seconds: SetText writes it and resets timer to 3, and Update counts
 * down and clears the text once timer reaches zero or below.
 */
using UnityEngine;
using TMPro;
public class SelectText : MonoBehaviour
{
    public float timer;
    TMP_Text text;
    private void Start()
    {
        text = GetComponent<TMP_Text>();
    }
    private void Update()
    {
        if(timer > 0)
        {
            timer -= Time.deltaTime;
        }
        if(timer <= 0)
        {
            text.text = string.Empty;
        }
    }

    public void SetText(string text)
    {
        this.text.text = text;
        timer = 3;
    }
}
