using UnityEngine.UI;
using ZStart.Core.Enum;

/// <summary>
/// One attribute line of an info group: which attribute it shows and its text.
/// </summary>
public class AttributeItemComponet : GameComponent
{
    public Text label;
    public AttributeType type;

    public void UpdateInfo(string text)
    {
        label.text = text;
    }
}
