/*
 * Asset holding an icon, a title, linked text sections and a layout flag.
 */
using UnityEngine;

public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    [System.Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }
}
