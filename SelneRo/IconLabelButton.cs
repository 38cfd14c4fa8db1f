/*
 * Adds a main label and a secondary label to IconButton, with the icon hidden when it has no
 * sprite.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;


[AddComponentMenu("UI/IconLabelButton", 55)]
public class IconLabelButton : IconButton {


    public Text label;
    public Text addLabel;

    /// <summary>
    /// Expects icon to be assigned; a null sprite disables the Image instead of showing an empty
    /// one.
    /// </summary>
    public void UpdateSprite( Sprite sp )
    {
        icon.sprite = sp;
        icon.enabled = ( sp == null ) ? false : true;
    }

    /// <summary>
    /// An empty or null tip hides the label's parent object, so the whole label box disappears;
    /// without a label nothing happens.
    /// </summary>
    public void UpdateInfo( string tip )
    {
        if (label == null) { return; }

		if ( string.IsNullOrEmpty(tip) )
        {
            label.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            label.transform.parent.gameObject.SetActive(true);
            label.text = tip;
        }
    }

    public void UpdateAddInfo( string tip )
    {
        if (addLabel != null)
        {
            addLabel.text = tip;
        }
    }
}
