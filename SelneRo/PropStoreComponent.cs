using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A prop item of the store: its icon, price icon, name, price, and whether it is on sale. Its buy
/// button (Handler_Buy) and info button (Handler_Info) call the listeners.
/// </summary>
public class PropStoreComponent : GameComponent
{
    public Image iconImage;
    public Image priceIcon;
    public Text nameLabel;
    public Text priceLabel;
    public Image saleImage;

    public int ID;

    private UnityAction<PropStoreComponent> buyFun;
    private UnityAction<PropStoreComponent> infoFun;

    public bool isOnSale
    {
        set { saleImage.enabled = value; }
    }

    public void UpdateInfo(int id, Sprite icon, Sprite price, string name, string priceText, UnityAction<PropStoreComponent> buyCallback, UnityAction<PropStoreComponent> infoCallback)
    {
        ID = id;
        iconImage.sprite = icon;
        priceIcon.sprite = price;
        nameLabel.text = name;
        priceLabel.text = priceText;
        buyFun = buyCallback;
        infoFun = infoCallback;
    }

    public void Handler_Buy()
    {
        if (buyFun != null) buyFun(this);
    }

    public void Handler_Info()
    {
        if (infoFun != null) infoFun(this);
    }
}
