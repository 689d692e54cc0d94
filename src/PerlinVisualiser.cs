/*
 * Shows a greyscale Perlin noise texture on this object's renderer and pans it with the mouse.
 * Each frame Update rebuilds the texture through GenerateTexture, which samples CalculateColour
 * once per pixel. Update then recomputes offsetX and offsetY from the mouse position, so the new
 * offsets take effect on the next frame.
 */
using UnityEngine;

public class PerlinVisualiser : MonoBehaviour
{
    public int height = 256;
    public int width = 256;
    public float scale = 20f;

    public float offsetX = 100f;
    public float offsetY = 100f;
    Vector2 lookInput;
    Vector2 screenCenter;
    Vector2 mouseDistance;

    public float moveSpeed;
    Texture2D shownTexture;

    void Start()
    {
        // The screen centre is captured once, so it keeps the size the screen had at Start.
        screenCenter.x = Screen.width * .5f;
        screenCenter.y = Screen.height * .5f;
    }

    void Update()
    {
        // A new texture is built every frame; at 256 × 256 that is 65,536 samples per frame. The
        // last frame's texture is destroyed, so only one is kept.
        Destroy(shownTexture);
        shownTexture = GenerateTexture();
        gameObject.GetComponent<Renderer>().material.mainTexture = shownTexture;

        lookInput.x = Input.mousePosition.x;
        lookInput.y = Input.mousePosition.y;
        mouseDistance.x = (lookInput.x - screenCenter.x) / screenCenter.x;
        mouseDistance.y = (lookInput.y - screenCenter.y) / screenCenter.y;
        // mouseDistance stays within -1 to 1, so the offset mostly follows the raw pixel position.
        // With the mouse at x 960 on a 1920-wide screen and moveSpeed 10, this gives (960 - 0) /
        // 10 = 96. moveSpeed must be non-zero.
        offsetX = (lookInput.x - mouseDistance.x) / moveSpeed;
        offsetY = (lookInput.y - mouseDistance.y) / moveSpeed;
    }

    Texture2D GenerateTexture()
    {
        Texture2D PerlinTexture = new Texture2D(width, height);

        for(int x = 0; x < width; x++)
        {
            for(int y = 0; y < height; y++)
            {
                //calculates the colour for this pixel
                Color colour = CalculateColour(x, y);
                PerlinTexture.SetPixel(x, y, colour);
            }
        }

        PerlinTexture.Apply();
        return PerlinTexture;
    }

    Color CalculateColour(int x, int y)
    {
        // Scales pixel indices into 0 to scale noise units and then shifts them. For example, x =
        // 128, width 256, scale 20 and offsetX 100 give 128 / 256 * 20 + 100 = 110.
        float xCoord = (float)x / width * scale + offsetX;
        float yCoord = (float)y / height * scale + offsetY;
        
        float sample = Mathf.PerlinNoise(xCoord, yCoord);
        return new Color(sample, sample, sample);
    }
}
