/*
 * Paged ranking list for either the parent or the child side of the player's social relations,
 * chosen by isParent. Pages come from the account's SocityModel. When the needed page is not held
 * locally, the group asks the server and redraws currentPage once the ranks-update notification
 * arrives. A fixed pool of countPage row components is reused for every page, and head icons are
 * refreshed in place when an icon-update notification names a shown user.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;
using ZStart.Core;
using ZStart.Core.Util;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using ZStart.Core.Manager;
using ZStart.Core.Controller;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;

public class TopRankGroup : GameGroup
{
    public RectTransform contentBox;

    public RectTransform itemParent;
    public Button nextButton;
    public Button preButton;
    /// <summary>
    /// 邀请绑定按钮
    /// </summary>
    public Button inviteButton;
    public int countPage = 30;
    public int currentPage;

    public List<RankComponent> itemList;

    public bool isParent;

    protected override void Init()
    {
        itemList = new List<RankComponent>();
        currentPage = 1;
        // Page size comes from config and also sets how many rows are pooled. int.Parse throws on
        // a value that is not a number.
        countPage = int.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Page_Count_Max));
        nextButton.onClick.AddListener(NextPageHandle);
        preButton.onClick.AddListener(PrePageHandle);
		inviteButton.onClick.AddListener(InviteClickHandle);
		ZLog.Warning("TopRankGroup....Init");
    }

    public override void AddListeners()
    {
        // Rows are redrawn when new ranks arrive, and head icons are swapped when an icon loads.
        // Both listeners are keyed to this gameObject so RemoveListeners can drop them.
        IONotifyManager.AddListener(IONotifyType.OnIconUpdate, gameObject, Action_UpdatIcon);
        IONotifyManager.AddListener(IONotifyType.OnCorpsRanksUpdate, gameObject, Action_RanksUpdate);
    }

    public override void RemoveListeners()
    {
        IONotifyManager.RemoveListener(IONotifyType.OnIconUpdate, gameObject);
        IONotifyManager.RemoveListener(IONotifyType.OnCorpsRanksUpdate, gameObject);
    }

    public override void Appear()
    {
        base.Appear();
        if (isOpen)
        {
            SocityModel socity = GameSession.Instance.account.owner.socity;
            int total = 0;
            if (isParent)
            {
                total = socity.parentPages.total;
            }else
            {
                total = socity.childPages.total;
            }
            // A total of 0 means no members are loaded yet, so the first batch is requested
            // instead of drawn.
            if (total == 0)
            {
                GameSession.Instance.messager.corps.GetRankMembers(countPage, isParent);
            }
            else
            {
                UpdatePage(currentPage);
            }
        }
    }

    private void Action_UpdatIcon(object data)
    {
        // The payload is unboxed as a long user id. Rows store ids as strings, so the lookup uses
        // its string form.
        long id = (long)data;
        RankComponent comp = GetItem(id.ToString());
        if (comp != null)
        {
            ZIconController.HeadInfo head = ComponentUtil.GetHead(id.ToString());
            comp.UpdateHead(head.name, head.icon);
        }
    }

    private void Action_RanksUpdate(object data)
    {
        UpdatePage(currentPage);
    }

    private void NextPageHandle()
    {
        SocityModel socity = GameSession.Instance.account.owner.socity;
        // Stops at the last page the model reports. The page number is advanced before loading, so
        // the update handler draws the new page.
        int maxPage = socity.GetMaxPage(countPage, isParent);
        if (currentPage >= maxPage)
        {
            return;
        }
        //检测是否到达可取
        currentPage++;
        int nowPage = socity.GetNowTotalPage(countPage, isParent);
        // Pages beyond what has been fetched are requested from the server and drawn when the
        // update notification arrives; fetched pages are drawn straight away.
        if (currentPage > nowPage)
        {
            GameSession.Instance.messager.corps.GetRankMembers(countPage, isParent);
        }
        else
        {
            UpdatePage(currentPage);
        }
    }

    private void PrePageHandle()
    {
        //检测是否到达可取
        if (currentPage == 0)
        {
            return;
        }
        currentPage--;
        UpdatePage(currentPage);
    }

	private void InviteClickHandle()
	{
		//邀请窗口
		Alert.ShowWindow<InviteBindWindow>();
	}

    private void ItemClickHandle(RankComponent comp)
    {
        string tipType = string.Empty;
        if (isParent)
        {
            // Label passed to the city panel; it depends on which relation list this group shows.
            tipType = ZLanguageManager.GetPopupwin("Button.Alliance");
        }
        else
        {
            tipType = ZLanguageManager.GetPopupwin("Button.Guard");
        }
        // Empty rows have no user and do nothing when clicked.
        if (string.IsNullOrEmpty(comp.user))
        {
            return;
        }

        ZUIController.DisplayPanel<HomeCityPanel>(new WindowInfo()
        {
            id = long.Parse(comp.user),
            param1 = tipType
        });

    }

    #region LOGIC

    private void UpdatePage(int page)
    {
        SocityModel socity = GameSession.Instance.account.owner.socity;

        // On the last page, the invite button takes the place of the next button.
        if (socity.HasNextPage(page, countPage,isParent))
        {
            nextButton.gameObject.SetActive(true);
            inviteButton.gameObject.SetActive(false);
        }
        else
        {
            nextButton.gameObject.SetActive(false);
            inviteButton.gameObject.SetActive(true);
        }
        if (page > 1)
        {
            preButton.gameObject.SetActive(true);
        }
        else
        {
            preButton.gameObject.SetActive(false);
        }

        // Rows are created once, countPage of them, and then reused for every page.
        if (itemList.Count < 1)
        {
            for (int i = 0; i < countPage; i++)
            {
                RankComponent comp = ZAssetController.Instance.ActivateAsset<RankComponent>(itemParent);
                comp.AddListener(ItemClickHandle);
                itemList.Add(comp);
            }
        }

        ClearItems();
        
        // A null result leaves every row cleared and hidden. Otherwise rows are filled from the
        // top, and unused rows stay hidden.
        List<RankInfo> datas = socity.GetRanks(page, countPage,isParent);
        if (datas == null)
        {
            return;
        }

        for (int i = 0; i < datas.Count; i++)
        {
            RankInfo info = datas[i];
            RankComponent comp = itemList[i];

            Sprite sprite = ZIconController.Instance.GetRankSprite(info.rank);

            ZIconController.HeadInfo head = ComponentUtil.GetHead(info.id.ToString());
            // The head is set only when the head info carries a user. A later icon-update
            // notification can fill it in through Action_UpdatIcon.
            if (!string.IsNullOrEmpty(head.user))
            {
                comp.UpdateHead(head.name, head.icon);
            }

            string state = ZLanguageManager.GetPopupwin("Corps.State.Free");
            if (info.fight)
            {
                state = ZLanguageManager.GetPopupwin("Corps.State.Fighting");
            }
            comp.user = info.uid;
            comp.UpdateInfo(sprite, info.rank + string.Empty, info.score + string.Empty, state);
            comp.Show();
        }
    }

    /// <summary>
    /// Linear search for the row holding this user id string. Returns null when no row holds it.
    /// </summary>
    private RankComponent GetItem(string user)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].user == user)
            {
                return itemList[i];
            }
        }

        return null;
    }

    private void ClearItems()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].Clear();
            itemList[i].UnShow();
        }
    }

    #endregion



}
