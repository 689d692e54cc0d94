/*
 * Holds hover settings: a 0.5–50 distance, the text, and a key label.
 */
using UnityEngine;

public class HoverText : MonoBehaviour
{
    [Range(.5f, 50)]
    public float Distance;
    [TextArea]
    public string HoveredText;
    public bool ShowKeyBind;
    public string ShownKey;
}
