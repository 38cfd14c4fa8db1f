/*
 * Base rank list panel. CreateItem takes a pooled row for each ranked uid that is a friend of the
 * account and fills it with the avatar, name, rank and score. ClearItems returns every row to the
 * pool. Handler_Back hides this panel and shows the parent named in windowInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;
using ZStart.Core.Controller;
using ZStart.Core.Manager;

public class TopBasePanel : GamePanel
{
    public RectTransform itemParent;
	public Button topButton;
	public RectTransform itemsBox;

    public List<TopItemComponent> itemList;

	/// <summary>
	/// True hides the top button and moves the items box to y 90; false shows the button and uses y
	/// 185. The property has no getter.
	/// </summary>
	public bool isTopTen{
		set{
			topButton.gameObject.SetActive( !value );
			if(value) 
				itemsBox.localPosition = new Vector3(0,90,0);
			else
				itemsBox.localPosition = new Vector3(0,185,0);
		}
	}
    protected override void Init()
    {		
        itemList = new List<TopItemComponent>();
    }

	#region OnClick Event
    public void Handler_Back()
    {
        ZUIController.HidePanel<TopBasePanel>();
		ZUIController.DisplayPanel (windowInfo.parent);
    }
    public void Handler_WorldRank(bool toggle)
    {
    }

    public void Handler_FriendFrank(bool toggle)
    {
    }
	#endregion

    protected void ClearItems()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            // Rows go back to the asset pool before the list is emptied.
            ZAssetController.Instance.DeActivateAsset(itemList[i].mTransform);
        }
        itemList.Clear();
    }
	protected virtual void CreateItem (RankInfo info){
		RoleModel uinfo = GameSession.Instance.account.GetFriend (info.uid);
		// Ranks whose uid is not among the account's friends get no row.
		if (uinfo == null)
			return;

		TopItemComponent comp = ZAssetController.Instance.ActivateAsset<TopItemComponent>(itemParent);
		comp.UID = info.uid;
		comp.UpdateInfo (uinfo.master.sprite, uinfo.nickName, string.Empty, info.rank + string.Empty, info.score + string.Empty);

		itemList.Add (comp);
	}
}
