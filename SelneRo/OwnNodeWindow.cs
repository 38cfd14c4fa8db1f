/*
 * Fills a node info popup in one of two ways: from a single attribute with tip and bonus text, or
 * from an attribute model whose positive production and wood values each take one icon slot in a
 * fixed order. Slots left without data are hidden in both cases.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;

public class OwnNodeWindow : GameWindow
{
    public Text titleLabel;
    public Text descLabel;
    public IconLabelComponent[] iconComps;
    public void Handler_Close()
    {
        Alert.Close();
    }

    public void UpdateInfo(string title, AttributeType type, string tip, string add, string desc)
    {
        titleLabel.text = title;
        for (int i = 0; i < this.iconComps.Length; i++)
        {
            // Only the first slot is used in this overload, and every other slot is hidden.
            if (i < 1)
            {
                iconComps[i].UpdateInfo(ZIconController.Instance.GetAttributeSprite(type), tip);
                iconComps[i].UpdateAddLabel(add);
                iconComps[i].Show();
            }
            else
            {
                iconComps[i].UnShow();
            }
        }
        descLabel.text = desc;
    }

    public void UpdateInfo(string title, AttributeModel model, string desc)
    {
        titleLabel.text = title;
        descLabel.text = desc;
        // Keeps only positive values, in the order ProduceWood, ProduceGrain, ProduceIron, Wood. A
        // model with grain 5 and wood 10 fills slot 0 with grain and slot 1 with wood and hides
        // the rest.
        AttributeModel used = new AttributeModel();
        float sword = model.GetBasic(AttributeType.ProduceWood);
        if (sword > 0)
        {
            used.AddInfo(AttributeType.ProduceWood, sword);
        }
        float gr = model.GetBasic(AttributeType.ProduceGrain);
        if (gr > 0)
        {
            used.AddInfo(AttributeType.ProduceGrain, gr);
        }
        float iron = model.GetBasic(AttributeType.ProduceIron);
        if (iron > 0)
        {
            used.AddInfo(AttributeType.ProduceIron, iron);
        }
        float wood = model.GetBasic(AttributeType.Wood);
        if (wood > 0)
        {
            used.AddInfo(AttributeType.Wood, wood);
        }
        for (int i = 0; i < iconComps.Length; i++)
        {
            // Entries beyond the number of slots are not shown, and slots beyond the entries are
            // hidden.
            if (i < used.collection.Count)
            {
                AttributeInfo info = used.collection[i];
                iconComps[i].UpdateIcon(ZIconController.Instance.GetAttributeSprite(info.type));
                iconComps[i].UpdateLabel(ZLanguageManager.GetPopupwin("Attribute.Produce." + info.type, info.basic));
                // Wood gets the produce caption, while the three production types get the add
                // caption.
                if (info.type == AttributeType.Wood)
                {
                    iconComps[i].UpdateAddLabel(ZLanguageManager.GetPopupwin("Node.Label.Produce"));
                }
                else
                {
                    iconComps[i].UpdateAddLabel(ZLanguageManager.GetPopupwin("Node.Label.Add"));
                }
                iconComps[i].Show();
            }
            else
            {
                iconComps[i].UnShow();
            }
        }
    }
}
