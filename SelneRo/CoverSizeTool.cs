/*
 * Sizes a cover image on each enable, checking only the screen width and not later resizes. When
 * the screen is wider than imageSize.x, the image is scaled to defaultSize's width while keeping
 * its aspect, so 576x1024 becomes 640 by about 1137.8; otherwise it keeps imageSize.
 */
using UnityEngine;

public class CoverSizeTool : MonoBehaviour
{
    public RectTransform coverRect;
    public Vector2 imageSize = new Vector2(576, 1024);
    public Vector2 defaultSize = new Vector2(640, 960);

    public Vector2 screenSize = Vector2.one;

    void OnEnable()
    {
        screenSize = new Vector2(Screen.width, Screen.height);

        if (Screen.width > imageSize.x)
        {
            float s = defaultSize.x / imageSize.x;

            float height = imageSize.y * s;
            coverRect.sizeDelta = new Vector2(defaultSize.x, height);
        }
        else
        {
            coverRect.sizeDelta = new Vector2(imageSize.x, imageSize.y);
        }
    }
}
