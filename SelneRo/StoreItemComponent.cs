using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A gem item of the store: its picture, price icon, name, how many gems, the old and the new
/// price, and whether it is on sale. Its buy button (Handler_Buy) calls the listener.
/// </summary>
public class StoreItemComponent : GameComponent
{
    public Image itemImage;
    public Image iconImage;
    public Text nameLabel;
    public Text countLabel;
    public Text oldPriceLabel;
    public Text priceLabel;
    public Image saleImage;

    public int ID;

    private UnityAction<StoreItemComponent> buyFun;

    public bool isOnSale
    {
        set { saleImage.enabled = value; }
    }

    public void UpdateInfo(int id, Sprite item, Sprite icon, string name, string count, string oldPrice, string price, UnityAction<StoreItemComponent> buyCallback)
    {
        ID = id;
        itemImage.sprite = item;
        iconImage.sprite = icon;
        nameLabel.text = name;
        countLabel.text = count;
        oldPriceLabel.text = oldPrice;
        priceLabel.text = price;
        buyFun = buyCallback;
    }

    public void Handler_Buy()
    {
        if (buyFun != null) buyFun(this);
    }
}
