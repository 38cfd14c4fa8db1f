/*
 * Hosts the reserve member list in a CorpsReserveGroup, passing appear, clear and member updates
 * on to it. Its corps listeners are registered once in Init. Closing and a fighters update both
 * return to WorldPanel when that is the recorded parent and to CorpsPanel otherwise, then hide
 * this panel.
 */
using UnityEngine;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;
using ZStart.Core.Controller;
using ZStart.Core.Manager;
using ZStart.Core.Model;

public class CorpsReserveDutyPanel : GamePanel
{
	
	public CorpsReserveGroup memberGroup;

	protected override void Init()
	{
		IONotifyManager.AddListener(IONotifyType.OnCorpsUpdateMine, gameObject, Action_UpdateMineCorps);
		IONotifyManager.AddListener(IONotifyType.OnCorpsUpdateMember, gameObject, Action_UpdateMember);
		IONotifyManager.AddListener(IONotifyType.OnCorpsUpdateFighters, gameObject, Action_UpdateFighters);
	}

	public override void Appear()
	{
		ShowContent();
		memberGroup.Appear();
		IONotifyManager.SendNotify(IONotifyType.OnShowMenus, false);
	}

	public override void Clear()
	{
		memberGroup.Clear();
	}

	public void Handler_Close()
	{
		// ZUIController.parent is compared with WorldPanel's type name to pick the screen to
		// return to.
		if (ZUIController.parent == typeof(WorldPanel).Name)
		{
			ZUIController.DisplayPanel<WorldPanel>();
		}
		else
		{
			ZUIController.DisplayPanel<CorpsPanel>();
		}
		ZUIController.HidePanel<CorpsReserveDutyPanel>();
	}
	
	public void Handler_Sure()
	{
	}

	void Action_Awards(object data)
	{
		ZLoadingController.Instance.loading = false;
		Alert.Close();
	}

	void Action_UpdateRobotAwards(object data)
	{
		ZLoadingController.Instance.loading = false;
		var value = (bool)data;
		if (value)
		{
			GameSession.Instance.messager.corps.GetMyCorps();
		}
		else
		{
			Alert.ShowTip(ZLanguageManager.GetException("Alert.Robort.NotAward"));
		}
	}

	void Action_UpdateMineCorps(object data)
	{
		ZLoadingController.Instance.loading = false;

		var mod = GameSession.Instance.account.owner.corps.changedAttribute;
		// Changed attributes are broadcast only when at least one entry changed.
		if (mod.collection.Count > 0)
		{
			IONotifyManager.SendNotify(IONotifyType.OnAttributeUpdate, mod);
		}
	}

	void Action_UpdateMember(object data)
	{
		ZLoadingController.Instance.loading = false;
		var model = (CorpsMemberModel)data;
		memberGroup.UpdateItem(model);
	}

	void Action_UpdateFighters(object data)
	{
		// A fighters update leaves this panel the same way Handler_Close does.
		if (ZUIController.parent == typeof(WorldPanel).Name)
		{
			ZUIController.DisplayPanel<WorldPanel>();
		}
		else
		{
			ZUIController.DisplayPanel<CorpsPanel>();
		}
		ZUIController.HidePanel<CorpsReserveDutyPanel>();
	}
}
