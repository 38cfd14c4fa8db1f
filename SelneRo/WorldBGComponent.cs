using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A background of the world map (or of a battle): its size, and the cloud images of which as many
/// are cleared as the count given.
/// </summary>
public class WorldBGComponent : GameComponent
{
    public Image[] images;

    public Vector2 size
    {
        get { return mTransform.sizeDelta; }
    }

    public void UpdateImages(int count)
    {
        for (int i = 0; i < images.Length; i++)
        {
            images[i].enabled = i >= count;
        }
    }
}
