/*
 * Fills a set of attribute rows from an AttributeModel plus equipment and skill scores, and shows
 * a tip label and sprite that hide again two seconds later. Init hides the tip at start,
 * ClickHandle shows it with text looked up by the clicked row's type, and HideDelay hides it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZStart.Core.Util;
using ZStart.Core.Manager;
using ZStart.Core.Controller;
using ZStart.Core.Model;
using System;
using ZStart.Core.Enum;


public class AttributeInfoGroup : GameGroup
{
    public UnityEngine.UI.Text tipLabel;

    public UnityEngine.UI.Image tipSprite;

    public AttributeItemComponet[] items;

    protected override void Init()
    {
        if (tipSprite != null) { tipSprite.enabled = false; }
        if (tipLabel != null)  { tipLabel.enabled = false; }
    }


    void ClickHandle(GameObject go)
    {
        // StartCoroutine cannot run on an inactive GameObject, so clicks are ignored while the
        // group is hidden.
        if (!gameObject.activeInHierarchy) { return; }

        AttributeItemComponet attrItem = go.GetComponent<AttributeItemComponet>();

        if (tipSprite != null) { tipSprite.enabled = true; }
        if (tipLabel != null) 
        { 
            tipLabel.enabled = true;
            tipLabel.text = ZLanguageManager.GetPopupwin("Attribute.Tip."+attrItem.type);
        }

        // Stopping the running hide first restarts the two-second timer on each click, so a quick
        // second click does not hide the tip early.
        StopAllCoroutines();
        StartCoroutine(HideDelay());
    }

    IEnumerator HideDelay()
    {
        yield return new WaitForSeconds(2.0f);

        if (tipSprite != null) { tipSprite.enabled = false; }
        if (tipLabel != null) { tipLabel.enabled = false; }
    }

    public void UpdateInfo(int equip,int skill, AttributeModel model)
    {
        // When there is no model, each row is blanked with an empty string.
        if (ListUtil.IsNull(items) || model == null)
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].UpdateInfo(string.Empty);
            }
            return;
        }

        for (int i = 0; i < items.Length; i++)
        {
            AttributeItemComponet comp = items[i];

            float value = model.GetBasic(comp.type);

            // Speed is shown as 1000 divided by the value with one decimal, with the value floored
            // at 1 so the division stays finite: 250 gives ":4.0", and 0.5 becomes 1 and gives
            // ":1000.0".
            if (comp.type == AttributeType.Speed)
            {
                if (value < 1f) { value = 1f; }
                comp.UpdateInfo(ZLanguageManager.GetPopupwin("Attribute.Label."+comp.type, ":"+string.Format("{0:0.0}",1000f/value) ));
            }
            else if (comp.type == AttributeType.All)
            {
                comp.UpdateInfo(ZLanguageManager.GetPopupwin("Equipment.Total.Score",":"+equip));
            }
            else if (comp.type == AttributeType.PowerAll)
            {
                comp.UpdateInfo(ZLanguageManager.GetPopupwin("Skill.Score.Tip",":"+skill));
            }
            else
            {
                comp.UpdateInfo(
                    ZLanguageManager.GetPopupwin("Attribute.Label."+comp.type,":"+value)
                );
            }
        }
    }
}
