/*
 * Lists recently contacted players in a pool of countPage ContactComponent rows that is created
 * the first time the group opens and reused afterwards. Rows are filled in order from the
 * session's contact list and surplus rows hidden. While open, the group listens for icon updates
 * and refreshes the head of the row whose uid matches.
 */
using UnityEngine;
using System.Collections.Generic;
using ZStart.Core.View;
using SelneRo.IO.Model;
using ZStart.Core.Controller;
using SelneRo.IO.Manager;
using SelneRo.IO.Enum;
using ZStart.Core.Util;
using ZStart.Core.Model;
using ZStart.Core.Manager;


public class ContactsGroup : GameGroup
{
	public RectTransform itemParent;

	public List<ContactComponent> itemList;

	public int countPage = 30;


	protected override void Init()
	{
		itemList = new List<ContactComponent>();
        // The config value replaces the Inspector default; int.Parse throws if the config text is
        // not an integer.
        countPage = int.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Contact_Count_Max));
    }

    public override void AddListeners()
    {
        IONotifyManager.AddListener(IONotifyType.OnIconUpdate,gameObject,Action_UpdatIcon);
    }

    public override void RemoveListeners()
    {
        IONotifyManager.RemoveListener(IONotifyType.OnIconUpdate, gameObject);
    }

	public override void Appear()
	{
		base.Appear();

        // Rows are built and filled only when base.Appear left the group open.
        if (isOpen)
        {
			// The pool is built once; ClearItems resets and hides every new row before UpdateInfo
			// shows the ones in use.
			if (itemList.Count < 1)
			{
				for (int i = 0; i < countPage; i++)
				{
					ContactComponent comp = ZAssetController.Instance.ActivateAsset<ContactComponent>(itemParent);
					comp.AddListener(ItemClickHandler);
					itemList.Add(comp);
				}

				ClearItems();
			}

            UpdateInfo();
        }
	}

    void Action_UpdatIcon(object data)
    {
        // The payload is unboxed as a long uid and matched against rows by its string form.
        long uid = (long)data;
        ContactComponent comp = GetItem(uid.ToString());
        if (comp == null) { return; }

        ZIconController.HeadInfo info = ZIconController.Instance.GetOtherInfo(uid.ToString());
        comp.UpdateHead(info.icon,info.name);
    }

	void ItemClickHandler(ContactComponent comp)
	{
	}

    public void UpdateInfo()
    {
        List<ContactInfo> contacts = GameSession.Instance.cookie.latelyContacts;

        for (int i = 0; i < itemList.Count; i++)
        {
            ContactComponent comp = itemList[i];
            if (i < contacts.Count)
            {
                ContactInfo info = contacts[i];
                ZIconController.HeadInfo head = ComponentUtil.GetHead(info.uid.ToString());
                // A head is applied only when a user is found; otherwise the row keeps whatever
                // head it had.
                if (!string.IsNullOrEmpty(head.user))
                {
                    comp.UpdateHead(head.icon, head.name);
                }

                comp.UpdateInfo(info.uid,string.Empty,info.relation);
                comp.Show();
            }
            else
            {
                comp.UnShow();
            }
        }
    }

	/// <summary>
	/// Linear search returning the first row with that uid, or null when none matches.
	/// </summary>
	ContactComponent GetItem(string uid)
	{
		for (int i = 0; i < itemList.Count; i++)
		{
			if (itemList[i].uid == uid)
			{
				return itemList[i];
			}
		}
		return null;
	}

	void ClearItems()
	{
		for (int i = 0; i < itemList.Count; i++)
		{
			itemList[i].Clear();
            itemList[i].UnShow();
		}
	}
}
