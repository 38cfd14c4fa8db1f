/*
 * Social screen that switches, through a menu bar, between four groups: mail, two rank lists and
 * contacts. Init requests the player's rank through the messager and hooks up the menu. Appear
 * shows the content, hides the main menus, shows the resource bar and selects the first tab.
 */
using UnityEngine;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;
using ZStart.Core.Util;
using SelneRo.Fight.Manager;
using SelneRo.Fight.Enum;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;

public class SocityPanel : GamePanel
{
    public TopRankGroup parentGroup;
    public TopRankGroup childGroup;
    public MailGroup mailGroup;
    public ContactsGroup contactsGroup;
    public MenuBar menuBar;

    public Color highlightColor;
    public Color normalColor;

    protected override void Init()
    {
        GameSession.Instance.messager.corps.GetMyRank();	

        menuBar.AddListener(ClickMenuHandler);
    }

    public override void Appear()
    {
        ShowContent();

        IONotifyManager.SendNotify(IONotifyType.OnShowMenus, false);
        IONotifyManager.SendNotify(IONotifyType.OnShowResource, new ShowInfo(true, false));

        menuBar.SetSelected(0);
    }

	public void Handler_Close()
	{
        // Shows the world panel before hiding this one.
        ZUIController.DisplayPanel<WorldPanel>();
        ZUIController.HidePanel<SocityPanel>();
	}

    /// <summary>
    /// Negative indices are ignored. Every open group is closed first, then 0 opens mail, 1 the
    /// parent rank list, 2 the child rank list, and any other index the contacts.
    /// </summary>
    void ClickMenuHandler(int index)
    {
        if (index < 0) return;

        menuBar.selected = index;

        ResetGroups();

        if (index == 0)
        {
            mailGroup.Appear();
        }
        else if (index == 1)
        {
            parentGroup.Appear();
        }
        else if (index == 2)
        {
            childGroup.Appear();
        }
        else
        {
            contactsGroup.Appear();
        }
    }

    /// <summary>
    /// Only groups whose isOpen is set get a Disappear call.
    /// </summary>
    void ResetGroups()
    {
        if (mailGroup.isOpen) mailGroup.Disappear();
        if (parentGroup.isOpen) parentGroup.Disappear();
        if (childGroup.isOpen) childGroup.Disappear();
        if (contactsGroup.isOpen) contactsGroup.Disappear();
    }
}
