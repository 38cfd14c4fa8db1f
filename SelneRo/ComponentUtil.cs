/*
 * Fills icon-and-label widgets from AttributeModel data and builds localized text for attributes,
 * battle difficulty and grade badges. Each widget method walks a component array alongside model
 * entries, shows the widgets that have data and hides the rest. The text builders iterate
 * model.collection and append one ZLanguageManager string per qualifying attribute, each followed
 * by the caller's separator. Head lookups read ZIconController's cache and, on a miss, ask the
 * server for the account through GameSession while returning a placeholder.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using SelneRo.IO;
using SelneRo.IO.Enum;
using SelneRo.IO.Util;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;
using ZStart.Core.Controller;

public class ComponentUtil
{
    #region Update Icon Label

    /// <summary>
    /// Returns null when infos is null or model is null; in the null-model case every label is
    /// hidden first. Otherwise it returns a possibly empty list.
    /// </summary>
    public static List<ResourceInfo> UpdateIconLabels(IconLabelInfo[] infos, AttributeModel model, string prefix)
    {
        if (infos == null)
        {
            return null;
        }
        if (model == null)
        {
            for (int i = 0; i < infos.Length; i++)
            {
                infos[i].comp.gameObject.SetActive(false);
            }
            return null;
        }

        List<ResourceInfo> resourceList = new List<ResourceInfo>();
        for (int i = 0; i < infos.Length; i++)
        {
            // The basic value is truncated to int, so a fractional value such as 0.6 becomes 0 and
            // its label is hidden.
            int value = (int)model.GetBasic(infos[i].type);

            if (value > 0)
            {
                // Only Heroism and Grade entries are collected, with the icon's world position
                // captured so callers know where that icon sits on screen.
                if (infos[i].type == AttributeType.Heroism || infos[i].type == AttributeType.Grade)
                {
                    var info = new ResourceInfo
                    {
                        type = infos[i].type,
                        worldPosition = infos[i].comp.iconSprite.transform.position
                    };
                    resourceList.Add(info);
                }
                infos[i].comp.gameObject.SetActive(true);
                infos[i].comp.UpdateInfo(ZIconController.Instance.GetAttributeSprite(infos[i].type), value, prefix, string.Empty);
            }
            else
            {
                infos[i].comp.gameObject.SetActive(false);
            }
        }

        return resourceList;
    }
    #endregion

    #region 资源控件
    /// <summary>
    /// Passes an empty prefix, so each label shows only the basic value.
    /// </summary>
    public static void UpdateResource(IconLabelComponent[] comps, AttributeModel model)
    {
        UpdateResource(comps, model, string.Empty);
    }
    public static void UpdateResource(IconLabelComponent[] comps, AttributeModel model, string prefix)
    {
        if (comps == null)
        {
            return;
        }
        if (model == null)
        {
            for (int i = 0; i < comps.Length; i++)
            {
                comps[i].gameObject.SetActive(false);
            }
        }
        else
        {
            // Components pair with model entries by index: with 3 entries and 5 components,
            // components 0 to 2 are filled and 3 and 4 are hidden.
            int length = model.collection.Count;
            for (int i = 0; i < comps.Length; i++)
            {
                if (i < length)
                {
                    AttributeInfo attr = model.collection[i];
                    Sprite icon = ZIconController.Instance.GetAttributeSprite(attr.type);
                    comps[i].gameObject.SetActive(true);
                    // Appending string.Empty makes the numeric basic value concatenate as text
                    // after the prefix.
                    comps[i].UpdateInfo(icon, prefix + attr.basic + string.Empty);
                }
                else
                {
                    comps[i].gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Same index pairing as above; entries are colored red when diffModel also has that attribute
    /// type and black otherwise.
    /// </summary>
    public static void UpdateResource(IconLabelComponent[] comps, AttributeModel mustModel, AttributeModel diffModel)
    {
        if (comps == null)
        {
            return;
        }
        if (mustModel == null)
        {
            for (int i = 0; i < comps.Length; i++)
            {
                comps[i].gameObject.SetActive(false);
            }
        }
        else
        {
            int length = mustModel.collection.Count;
            for (int i = 0; i < comps.Length; i++)
            {
                if (i < length)
                {
                    AttributeInfo attr = mustModel.collection[i];
                    Sprite icon = ZIconController.Instance.GetAttributeSprite(attr.type);

                    comps[i].gameObject.SetActive(true);
                    // diffModel is dereferenced for every shown entry, so it must not be null
                    // whenever mustModel has entries.
                    if (diffModel.HasAttribute(attr.type))
                    {
                        comps[i].UpdateContent(icon, attr.basic + string.Empty, Color.red);
                    }
                    else
                    {
                        comps[i].UpdateContent(icon, attr.basic + string.Empty, Color.black);
                    }
                }
                else
                {
                    comps[i].gameObject.SetActive(false);
                }
            }
        }
    }
    #endregion

    #region HeadController
    public static Sprite GetHeadSprite(string user)
    {
        if (string.IsNullOrEmpty(user))
        {
            return null;
        }
        var info = ZIconController.Instance.GetOtherInfo(user);
        // An empty user field means the cache has no entry yet. The request is sent, and the
        // default head icon stands in until the data arrives.
        if (string.IsNullOrEmpty(info.user))
        {
            // long.Parse throws on a non-numeric id, so user must be a numeric account id.
            long[] users = new[] { long.Parse(user) };
            GameSession.Instance.messager.role.GetOtherAccount(users);
            return ZIconController.Instance.GetHeadIcon(true);
        }
        return info.icon;
    }

    /// <summary>
    /// Like GetHeadSprite, but returns the whole cached HeadInfo, or an empty HeadInfo when the
    /// input is empty or the entry is not cached yet.
    /// </summary>
    public static ZIconController.HeadInfo GetHead(string user)
    {
        if (string.IsNullOrEmpty(user))
        {
            return new ZIconController.HeadInfo();
        }
        ZIconController.HeadInfo info = ZIconController.Instance.GetOtherInfo(user);
        if (string.IsNullOrEmpty(info.user))
        {
            long[] users = new[] { long.Parse(user) };
            GameSession.Instance.messager.role.GetOtherAccount(users);
            return new ZIconController.HeadInfo();
        }
        return info;
    }
    #endregion

    #region 事件描述
    public static string GetWorldBehaviourEvent(WorldBehaviourType behaviour)
    {
        var eventName = new System.Text.StringBuilder();
        return eventName.ToString();
    }
    #endregion

    #region 功法描述
    /// <summary>
    /// Compares damage with hp: with hp 100, damage 120 gives Easy, damage 80 exceeds the 75 cutoff
    /// and gives General, and damage 75 or less gives Hard.
    /// </summary>
    public static string GetBattleDegress(int damage, int hp)
    {
        float half = hp * 0.75f;
        if (damage > hp)
        {
            return ZLanguageManager.GetPopupwin("Battle.Degree.Easy");
        }
        else if (damage > half)
        {
            return ZLanguageManager.GetPopupwin("Battle.Degree.General");
        }
        return ZLanguageManager.GetPopupwin("Battle.Degree.Hard");
    }

    /// <summary>
    /// Bands are exclusive at their lower edge, so 65 gives Easy, 60 gives Strenuous rather than
    /// Easy's neighbor General, and 20 or less gives Hard.
    /// </summary>
    public static string GetBattleDegress(float degree)
    {
        if (degree > 80)
        {
            return ZLanguageManager.GetPopupwin("Battle.Degree.Simple");
        }
        else if (degree > 60)
        {
            return ZLanguageManager.GetPopupwin("Battle.Degree.Easy");
        }
        else if (degree > 40)
        {
            return ZLanguageManager.GetPopupwin("Battle.Degree.General");
        }
        else if (degree > 20)
        {
            return ZLanguageManager.GetPopupwin("Battle.Degree.Strenuous");
        }
        return ZLanguageManager.GetPopupwin("Battle.Degree.Hard");
    }
    #endregion

    #region 资源 属性 描述
    /// <summary>
    /// 获取资源描述
    /// </summary>
    public static string GetResourceDesc(AttributeModel model, string separate)
    {
        if (model == null) return string.Empty;

        var builder = new StringBuilder();
        for (var i = 0; i < model.collection.Count; i++)
        {
            var attribute = model.collection[i];
            // Only resource attributes are listed, and a positive basic value takes precedence
            // over a percent. Basic 50 is formatted as "+50" into the label template, and percent
            // 10 as "+10%".
            if (AttributeUtil.IsResourceAttribute(attribute.type))
            {
                if (attribute.basic > 0)
                {
                    builder.Append(ZLanguageManager.GetPopupwin("Attribute.Label." + attribute.type, "+" + attribute.basic) + separate);
                }
                else if (attribute.percent > 0)
                {
                    builder.Append(ZLanguageManager.GetPopupwin("Attribute.Label." + attribute.type, "+" + attribute.percent + "%") + separate);
                }
            }
        }
        // Every appended entry ends with separate, so a non-empty result carries a trailing
        // separator.
        return builder.ToString();
    }

    /// <summary>
    /// 获取属性名称
    /// </summary>
    public static string GetAttributeNames(AttributeModel model, string separate)
    {
        if (model == null) return string.Empty;

        var builder = new StringBuilder();
        for (var i = 0; i < model.collection.Count; i++)
        {
            var attribute = model.collection[i];
            if (attribute.type == AttributeType.Intonation)
            {
                // Intonation is shown as a casting tip built from its percent, whatever its basic
                // value is.
                builder.Append(ZLanguageManager.GetPopupwin("Skill.Casting.Tip", attribute.percent + "%") + separate);
            }
            else if (attribute.type == AttributeType.Alarm)
            {
                var building = ConfigContext.Instance.proxy.homeCity;
                if (building != null)
                {
                    // Alarm contributes the home city building's name with no separator after it,
                    // and nothing if that building is null.
                    builder.Append(building.name);
                }
            }
            else if (attribute.basic > 0 || attribute.up > 0)
            {
                builder.Append(ZLanguageManager.GetPopupwin("Attribute.Name." + attribute.type) + separate);
            }
            else if (attribute.percent > 0)
            {
                builder.Append(ZLanguageManager.GetPopupwin("Attribute.Name." + attribute.type) + separate);
            }
        }
        return builder.ToString();
    }

    /// <summary>
    /// 获取属性描述
    /// </summary>
    public static string GetAttributeDesc(AttributeModel model, string separate)
    {
        if (model == null) return string.Empty;

        var builder = new StringBuilder();
        for (var i = 0; i < model.collection.Count; i++)
        {
            var attribute = model.collection[i];
            if (attribute.type == AttributeType.Intonation)
            {
                builder.Append(ZLanguageManager.GetPopupwin("Skill.Casting.Tip", attribute.percent + "%") + separate);
            }
            else if (attribute.type == AttributeType.Alarm)
            {
                continue;
            }
            else if (attribute.basic > 0 || attribute.up > 0)
            {
                // The displayed value adds basic and up, so basic 10 with up 5 shows "+15"; Alarm
                // entries are skipped entirely here.
                builder.Append(ZLanguageManager.GetPopupwin("Attribute.Label." + attribute.type, "+" + (attribute.basic + attribute.up)) + separate);
            }
            else if (attribute.percent > 0)
            {
                builder.Append(ZLanguageManager.GetPopupwin("Attribute.Label." + attribute.type, "+" + attribute.percent + "%") + separate);
            }
        }
        return builder.ToString();
    }

    /// <summary>
    /// 获取属性值
    /// </summary>
    public static string GetAttributeValues(AttributeModel model, string separate, string prefix)
    {
        if (model == null) return string.Empty;

        var builder = new StringBuilder();
        for (var i = 0; i < model.collection.Count; i++)
        {
            var attribute = model.collection[i];
            if (attribute.type == AttributeType.Intonation)
            {
                builder.Append(ZLanguageManager.GetPopupwin("Skill.Casting.Tip", attribute.percent + "%") + separate);
            }
            else if (attribute.type == AttributeType.Alarm)
            {
                continue;
            }
            else if (attribute.basic > 0 || attribute.up > 0)
            {
                // Same rules as GetAttributeDesc, but emits the bare number after the caller's
                // prefix instead of a localized label.
                builder.Append(prefix + (attribute.basic + attribute.up) + separate);
            }
            else if (attribute.percent > 0)
            {
                builder.Append(prefix + attribute.percent + "%" + separate);
            }
        }
        return builder.ToString();
    }
    /// <summary>
    /// Unlike the methods above, Alarm gets no special case here, and only basic is shown inside
    /// the parentheses even when up is what qualified the entry. The template is chosen by the
    /// color grade's name.
    /// </summary>
    public static string GetBaseAttributeDesc(AttributeModel model, string separate, PropColorType color)
    {
        if (model == null) return string.Empty;

        var builder = new StringBuilder();
        for (var i = 0; i < model.collection.Count; i++)
        {
            var attribute = model.collection[i];
            if (attribute.type == AttributeType.Intonation)
            {
                builder.Append(ZLanguageManager.GetPopupwin("Skill.Casting.Tip", attribute.percent + "%") + separate);
            }
            else if (attribute.basic > 0 || attribute.up > 0)
            {
                builder.Append(ZLanguageManager.GetPopupwin("Prop.Color." + color, "(" + attribute.basic + ")") + separate);
            }
            else if (attribute.percent > 0)
            {
                builder.Append(ZLanguageManager.GetPopupwin("Prop.Color." + color, "(" + attribute.percent + "%)") + separate);
            }
        }
        return builder.ToString();
    }
    #endregion

    /// <summary>
    /// 获取职级图标
    /// </summary>
    public static List<Sprite> GetCorpsMemberGrade(int grade)
    {
        // Treats grade as a three-digit base-5 number and emits one sprite per unit of each digit,
        // highest tier first. Grade 38 gives 38/25 = 1 Level3, 13/5 = 2 Level2 and 13%5 = 3 Level1
        // sprites. Grades of 125 or more yield more than four Level3 sprites.
        int OFFICIAL_BADGE_COUNT = 5;
        var builder = new List<Sprite>();
        int count = OFFICIAL_BADGE_COUNT * OFFICIAL_BADGE_COUNT;
        int valueA = grade / count;
        int value2 = grade % count;
        int valueB = value2 / OFFICIAL_BADGE_COUNT;
        int valueC = value2 % OFFICIAL_BADGE_COUNT;
        for (int i = 0; i < valueA; i++)
        {
            builder.Add(ZIconController.Instance.GetAttributeSprite(AttributeType.Grade, ZSpriteState.Level3));
        }
        for (int i = 0; i < valueB; i++)
        {
            builder.Add(ZIconController.Instance.GetAttributeSprite(AttributeType.Grade, ZSpriteState.Level2));
        }
        for (int i = 0; i < valueC; i++)
        {
            builder.Add(ZIconController.Instance.GetAttributeSprite(AttributeType.Grade, ZSpriteState.Level1));
        }
        return builder;
    }
}
