/*
 * Shows the gem cost of refilling power up to its configured maximum and sends the purchase. The
 * window closes on the next OnRoleUpdate notification; Appear subscribes to it and Clear removes
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Manager;

public class PowerBuyWindow : GameWindow
{

    public IconLabelComponent gemComp;
    public IconLabelComponent powerComp;

    protected override void Init()
    {
        gemComp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.Gem));
        powerComp.UpdateIcon(ZIconController.Instance.GetAttributeSprite(AttributeType.Power));
    }


    public override void Appear()
    {
        base.Appear();
        IONotifyManager.AddListener(IONotifyType.OnRoleUpdate, gameObject, Action_RoleUpdate);
        RoleModel role = GameSession.Instance.account.owner;
        // Both parses throw if the config text is not a number.
        float ration = float.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Power_Gem));
        int max = int.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Power_Max));
        // need is the power missing up to the maximum, and cost is floor(ratio × need); with max
        // 100, current 70 and ratio 0.5, need is 30 and cost is 15.
        int need = max - (int)role.power.basic;
        int cost = Mathf.FloorToInt(ration * need);
        gemComp.UpdateLabel(cost + string.Empty);
        powerComp.UpdateLabel(ZLanguageManager.GetPopupwin("Power.Buy.Tip", need));
    }

    public override void Clear()
    {
        IONotifyManager.RemoveListener(IONotifyType.OnRoleUpdate, gameObject);
    }

    private void Action_RoleUpdate(object data)
    {
        Alert.Close();
    }

    public void Handler_BuyPower()
    {
        GameSession.Instance.messager.store.PurchasePower();
    }

    public void Handler_Close()
    {
        Alert.Close();
    }

}
