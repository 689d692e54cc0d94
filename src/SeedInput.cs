/*
 * Every frame, parses the field's text into Seed.WorldSeed; empty or non-numeric text sets the
 * seed to 0, because TryParse outputs 0 on failure.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeedInput : MonoBehaviour
{
    public InputField field;
    private string text;
    private int value;
    private void Update()
    {
        text = field.text;
        int.TryParse(text, out value);
        Seed.WorldSeed = value;
    }
}
