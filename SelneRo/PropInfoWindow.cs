/*
 * Shows a prop's name and description from config, with the icon and count text passed in by the
 * caller; confirming closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using ZStart.Core.Controller;
using ZStart.Core.Manager;
using ZStart.Core.Model;

public class PropInfoWindow : GameWindow
{
    public Text nameLabel;
    public Text descLabel;
    public Text numberLabel;
    public Image iconImage;

    public void Handler_Sure()
    {
        Alert.Close();
    }

    public void UpdateInfo(long id, Sprite sp, string num)
    {
        // id needs a matching prop entry, since the model's fields are read directly.
        PropAttributeModel propModel = ConfigContext.Instance.GetPropAttribute(id);
        nameLabel.text = propModel.name;
        descLabel.text = propModel.description;
        iconImage.sprite = sp;
        numberLabel.text = num;
    }
}
