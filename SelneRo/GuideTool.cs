/*
 * Stores guide target entries that are looked up by guide id and step. When isUpdate is ticked in
 * the Inspector, even in edit mode, it copies each UI target's current anchored position into its
 * stored entry. It also records the first target's parent as the entry's initial parent.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GuideTool : MonoBehaviour
{
    public bool isUpdate;
    public GuideTargetDetail[] targets;

    public GuideTargetDetail GetGuide(int guide, int step)
    {
        if (targets == null)
        {
            return new GuideTargetDetail();
        }

        for (int i = 0; i < targets.Length; i++)
        {
            if (targets[i].id == guide && targets[i].step == step)
            {
                return targets[i];
            }
        }

        // With no array, or no entry matching both id and step, a new default GuideTargetDetail is
        // returned rather than null.
        return new GuideTargetDetail();
    }

    void Update()
    {
        if (isUpdate)
        {
            // Cleared first so the copy runs once per tick.
            isUpdate = false;

            for (int i = 0; i < targets.Length; i++)
            {
                if (targets[i].targets != null && targets[i].targets.Length > 0)
                {
                    GuideTargetDetail.TargetInfo[] ui = targets[i].targets;

                    for (int j = 0; j < ui.Length; j++)
                    {
                        ui[j].anchoredPosition = ui[j].target.anchoredPosition;
                    }

                    targets[i].initialParent = targets[i].targets[0].target.parent;
                }
            }
        }
    }
}
