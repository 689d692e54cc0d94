/*
 * Shows one message picked at random; the int Random.Range excludes its maximum, so r is always a
 * valid index, while an empty array throws.
 */
using UnityEngine;
using TMPro;
public class SplashText : MonoBehaviour
{
    [TextArea]
    public string[] Messages;
    void Start()
    {
        int r = Random.Range(0, Messages.Length);
        GetComponent<TMP_Text>().text = Messages[r];
    }
}
