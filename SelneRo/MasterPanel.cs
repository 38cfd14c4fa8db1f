using SelneRo.IO.Model;
using ZStart.Core.Controller;

/// <summary>
/// The screen of the role's master: its info group.
/// </summary>
public class MasterPanel : GamePanel
{
    public MasterInfoGroup masterGroup;

    public override void Appear()
    {
        ShowContent();
        RoleModel role = GameSession.Instance.account.owner;
        masterGroup.Appear();
        masterGroup.UpdateInfo(role.master, (int)role.gcoin.basic, role.receiveAP);
    }

    public void Handler_Close()
    {
        ZUIController.HidePanel<MasterPanel>();
        ZUIController.DisplayPanel<WorldPanel>();
    }
}
