using UnityEngine.UI;

/// <summary>
/// A progress bar: the filled part of its image.
/// </summary>
public class ProgressComponent : GameComponent
{
    public Image barImage;

    public float fillAmount
    {
        get { return barImage.fillAmount; }
        set { barImage.fillAmount = value; }
    }
}
