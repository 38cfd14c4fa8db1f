using UnityEngine;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;
using ZStart.Core.Controller;

/// <summary>
/// Drives the tutorial (the guide config's phases, each shown by a GuideGroup) and the story plots
/// (a PlotGroup played before or after a fight with an NPC of the story config).
/// </summary>
public class GuideController : MonoBehaviour
{
    private static GuideController _instance;

    public static GuideController Instance
    {
        get
        {
            if (_instance == null) _instance = new GameObject("GuideController").AddComponent<GuideController>();
            return _instance;
        }
    }

    /// <summary>
    /// Whether a guide step waits for the player.
    /// </summary>
    public bool isGuide = false;

    private GuideGroup group;

    private static RoleModel role
    {
        get { return GameSession.Instance.account.owner; }
    }

    /// <summary>
    /// Whether the role has completed every phase of the guide.
    /// </summary>
    public bool isComplete
    {
        get
        {
            GuideModel guide = ConfigContext.Instance.proxy.guide;
            if (guide == null) return true;
            foreach (GuidePhaseInfo phase in guide.phaseList)
            {
                if (!role.endGuides.Contains(phase.id)) return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The battle's guide (called from a battle panel).
    /// </summary>
    public void CheckGuide()
    {
        CheckGuide(true);
    }

    /// <summary>
    /// Shows the next phase of the guide that is not completed, of the battle or of the world; with
    /// none left, the guide is over (the screen that asked gets its control back).
    /// </summary>
    public void CheckGuide(bool battle)
    {
        if (group != null) return;
        GuideModel guide = ConfigContext.Instance.proxy.guide;
        GuidePhaseInfo phase = guide == null ? new GuidePhaseInfo() : guide.GetNextPhaseInfo(battle, role.endGuides);
        if (phase.id < 1)
        {
            IONotifyManager.SendNotify(IONotifyType.OnGuideOver, 0);
            return;
        }
        group = ZAssetController.Instance.ActivateAsset<GuideGroup>(phase.asset, ZUIController.Instance.transform);
        group.id = phase.id;
        group.openFunction = phase.openMneus != null && phase.openMneus.Length > 0;
        isGuide = true;
        group.Appear();
    }

    /// <summary>
    /// Moves the shown guide to its next step; past its last step the phase is completed.
    /// </summary>
    public void NextStep()
    {
        if (group == null) return;
        if (group.NextStep() != null) return;
        int id = group.id;
        group.Disappear();
        group = null;
        isGuide = false;
        GameSession.Instance.messager.role.UpdateGuide(id);
        IONotifyManager.SendNotify(IONotifyType.OnGuideOver, id);
    }

    public void CloseStep()
    {
        if (group != null) group.CloseStep();
    }

    /// <summary>
    /// Plays the story plot of the NPC, if the story has one; the plot's end (or, with none, this
    /// call) sends the plot-over notice with begin.
    /// </summary>
    public void CheckStoryPlot(long npc, bool begin)
    {
        StoryModel story = ConfigContext.Instance.proxy.story;
        PlotInfo plot = story == null ? new PlotInfo() : story.GetPlot(npc);
        if (plot.id < 1)
        {
            IONotifyManager.SendNotify(IONotifyType.OnPlotOver, begin);
            return;
        }
        PlotGroup plotGroup = ZAssetController.Instance.ActivateAsset<PlotGroup>(plot.asset, ZUIController.Instance.transform);
        plotGroup.Play(role.sex == 0, begin);
    }

    public void ShowDialogue(string text)
    {
        Alert.ShowTip(text);
    }
}
