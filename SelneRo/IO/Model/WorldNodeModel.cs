/*
 * Describes one world map node: its coordinate, assets, effects and flags, with three attribute
 * models for the prerequisites, the node effects and the rewards, plus an occupant that is created
 * lazily. The lookups read only the affect list. AddOccupant and the two UpdateOccupant overloads
 * copy fields from a player, army or NPC template into the node's own occupant. Copy takes a
 * template's layout and attributes. Dispose sets all attribute and occupant fields to null, so it
 * has to come after any other use.
 */
using UnityEngine;
using System;
using ZStart.Core;
using ZStart.Core.Model;
using ZStart.Core.Enum;
using SelneRo.IO.Enum;
using SelneRo.IO.Util;
using SelneRo.IO.Manager;

namespace SelneRo.IO.Model
{
    /// <summary>
    /// 世界节点
    /// </summary>
    [Serializable]
    public class WorldNodeModel : ZStart.Core.ZDataBase
    {
        /// <summary>
        /// 坐标
        /// </summary>
        public SlotInfo slot = new SlotInfo(0, 0);
        /// <summary>
        /// 精灵路径
        /// </summary>
        public string spritePath = "";
        /// <summary>
        /// 资源路径
        /// </summary>
        public string assetPath = "";
        /// <summary>
        /// 类型
        /// </summary>
        public WorldNodeType type = WorldNodeType.Castle;
        /// <summary>
        /// 默认城主
        /// </summary>
        public int defaultNPC = 0;
        /// <summary>
        /// 评级
        /// </summary>
        public int star = 0;
        /// <summary>
        /// 丢失值
        /// </summary>
        public int lost = 0;
        /// <summary>
        /// 产出
        /// </summary>
        public float harvest
        {
            get
            {
                return 0;
            }
        }
        /// <summary>
        /// 前置关卡
        /// </summary>
        public AttributeModel rely = null;
        /// <summary>
        /// 关卡属性
        /// </summary>
        public AttributeModel affect = null;
        /// <summary>
        /// 通关属性
        /// </summary>
        public AttributeModel awards = null;
        /// <summary>
        /// 占领着
        /// </summary>
        public OccupantModel occupant = null;
        /// <summary>
        /// 经过时间
        /// </summary>
        public int passTime = 0;
        /// <summary>
        /// 占领时间
        /// </summary>
        public int holdTime = 0;
        /// <summary>
        /// 开始时间
        /// </summary>
        public float startTime = 0f;
        /// <summary>
        /// 等级
        /// </summary>
        public int grade = 0;
        /// <summary>
        /// 被锁定
        /// </summary>
        public bool isLock = false;
        /// <summary>
        /// 被侦察
        /// </summary>
        public bool isSpy = false;
        /// <summary>
        /// 属于自己
        /// </summary>
        public bool isOwn = false;
        /// <summary>
        /// PVE是否胜利
        /// </summary>
        public bool pveWin = false;
        /// <summary>
        /// 胜利后动画
        /// </summary>
        public int winEffect = 0;
        /// <summary>
        /// 失败后动画
        /// </summary>
        public int failedEffect = 0;
        /// <summary>
        /// 开启动画
        /// </summary>
        public int openEffect = 0;
        /// <summary>
        /// 初始化
        /// </summary>
        public WorldNodeModel()
        {
            // Built up front so the attribute lookups and Copy can read them directly. The
            // occupant stays null until one of the occupant methods runs.
            this.rely = new AttributeModel();
            this.affect = new AttributeModel();
            this.awards = new AttributeModel();
        }
        /// <summary>
        /// 释放
        /// </summary>
        public override void Dispose()
        {
            // Once these fields are null, any method that reads affect, rely, awards or the
            // occupant's models can no longer run on this instance.
            this.rely.Dispose();
            this.affect.Dispose();
            this.awards.Dispose();
            if (this.occupant != null)
                this.occupant.Dispose();
            this.rely = null;
            this.affect = null;
            this.awards = null;
            this.occupant = null;
        }
        /// <summary>
        /// 是否存在属性
        /// </summary>
        /// <param name="type">属性类型</param>
        /// <returns>存在返回否则返回false</returns>
        public bool HasAttribute(AttributeType type)
        {
            // Only the affect list is searched, not the rely or awards lists.
            for (int i = 0; i < this.affect.collection.Count; i++)
            {
                if (this.affect.collection[i].type == type)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// 获取种族增益属性
        /// </summary>
        /// <returns>属性信息</returns>
        public AttributeInfo GetBufferAttribute()
        {
            // Returns the first affect entry that AttributeUtil.IsWordNodeAttribute accepts, or
            // null when none does.
            for (int i = 0; i < this.affect.collection.Count; i++)
            {
                AttributeInfo attribute = this.affect.collection[i];
                if (AttributeUtil.IsWordNodeAttribute(attribute.type))
                    return attribute;
            }
            return null;
        }
        /// <summary>
        /// 获取种族增益属性
        /// </summary>
        /// <returns>属性信息</returns>
        public ActorRaceType GetBufferRace()
        {
            // The buffer's float value is cast to int and then to the race enum, so 2.0 becomes
            // race value 2. With no buffer entry the result is Human, which
            // WorldBlockModel.GetAddAttribute relies on.
            for (int i = 0; i < this.affect.collection.Count; i++)
            {
                AttributeInfo attribute = this.affect.collection[i];
                if (attribute.type == AttributeType.Node_Race_Buffer)
                    return (ActorRaceType)(int)attribute.basic;
            }
            return ActorRaceType.Human;
        }
        /// <summary>
        /// 添加占领者
        /// </summary>
        /// <param name="model">占领者</param>
        public void AddOccupant(OccupantModel model)
        {
            // Creates the occupant when it is missing and marks the node as spied. Only the
            // identity fields are copied, and the skills array is shared by reference rather than
            // cloned.
            if(this.occupant == null)
                this.occupant = new OccupantModel();
            this.isSpy = true;
            this.occupant.isNPC = model.isNPC;
            this.occupant.ID = model.ID;
            this.occupant.UID = model.UID;
            this.occupant.name = model.name;
            this.occupant.npc = model.npc;
            this.occupant.sex = model.sex;
            this.occupant.grade = model.grade;
            this.occupant.level = model.level;
            this.occupant.skills = model.skills;
        }
        /// <summary>
        /// 更新占领者
        /// </summary>
        /// <param name="model">军队信息</param>
        public void UpdateOccupant(OccupantModel model)
        {
            // Null input changes nothing, including the spy flag.
            if(model == null)
                return;
            if (this.occupant == null)
                this.occupant = new OccupantModel();
            this.occupant.ID = model.ID;
            this.occupant.isNPC = model.isNPC;
            this.occupant.name = model.name;
            this.occupant.npc = model.npc;
            this.occupant.sex = model.sex;
            this.occupant.grade = model.grade;
            // An ID below 1 marks an NPC occupant. Its UID becomes the npc number, for example npc
            // 1005 gives "1005", and sex is forced to 3. Otherwise ID 42 gives UID "42".
            if (this.occupant.ID < 1)
            {
                this.occupant.UID = this.occupant.npc.ToString();
                this.occupant.sex = 3;
            }
            else
                this.occupant.UID = this.occupant.ID.ToString();
            // Only the army grade attribute is carried over. Level, skills and the other
            // attributes keep their previous values.
            this.occupant.attribute.AddInfo(AttributeType.Army_ID_Grade, model.attribute.GetBasic(AttributeType.Army_ID_Grade));
        }
        /// <summary>
        /// 更新占领者
        /// </summary>
        /// <param name="model">模型</param>
        public void UpdateOccupant(NPCAttributeModel model)
        {
            if (model == null)
                return;
            if (this.occupant == null)
                this.occupant = new OccupantModel();
            // The award model is disposed before the template's rob entries are added, so rewards
            // from an earlier NPC are not kept.
            this.occupant.award.Dispose();
            this.occupant.templet = model.templet;
            this.occupant.isNPC = true;
            this.occupant.name = model.name;
            this.occupant.grade = model.grade;
            this.occupant.ID = model.ID;
            // The UID uses a fixed prefix, so ID 7 gives "NPC-Army-7".
            this.occupant.UID = "NPC-Army-" + model.ID;
            this.occupant.level = model.level;
            this.occupant.skills = model.skills;
            // Eight named attributes are copied one at a time from the template. Any other
            // attribute in the template is not transferred.
            this.occupant.attribute.AddInfo(AttributeType.Node_Defense_Force, model.attribute.GetBasic(AttributeType.Node_Defense_Force));
            this.occupant.attribute.AddInfo(AttributeType.Node_UID, model.attribute.GetBasic(AttributeType.Node_UID));
            this.occupant.attribute.AddInfo(AttributeType.Sceond_Force, model.attribute.GetBasic(AttributeType.Sceond_Force));
            this.occupant.attribute.AddInfo(AttributeType.Node_Star, model.attribute.GetBasic(AttributeType.Node_Star));
            this.occupant.attribute.AddInfo(AttributeType.Node_Lost, model.attribute.GetBasic(AttributeType.Node_Lost));
            this.occupant.attribute.AddInfo(AttributeType.Node_Defense_Health, model.attribute.GetBasic(AttributeType.Node_Defense_Health));
            this.occupant.attribute.AddInfo(AttributeType.Node_Defense_Repair, model.attribute.GetBasic(AttributeType.Node_Defense_Repair));
            this.occupant.attribute.AddInfo(AttributeType.Node_Defense_Energy, model.attribute.GetBasic(AttributeType.Node_Defense_Energy));
            this.occupant.award.AddInfos(model.robAttribute.collection.ToArray());
        }
        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="model">复制的模型</param>
        public void Copy(WorldNodeModel model)
        {
            // A null template leaves the node unchanged.
            if(model == null)
                return;
            // A new SlotInfo is built from the template's row and column.
            this.slot = new SlotInfo(model.slot.row,model.slot.column);
            this.spritePath = model.spritePath;
            this.assetPath = model.assetPath;
            this.type = model.type;
            this.defaultNPC = model.defaultNPC;
            // The name is built from the template's ID and the text form of its slot.
            this.name = "node_" + model.ID + "_" + model.slot.ToString();
            this.winEffect = model.winEffect;
            this.failedEffect = model.failedEffect;
            this.openEffect = model.openEffect;
            this.grade = model.grade;
            // Rely is cleared and then filled from the template, so earlier prerequisites do not
            // remain.
            this.rely.Dispose();
            this.rely.Copy(model.rely);
            this.affect.Dispose();
            // Affect is cleared and rebuilt entry by entry from the template. The ID, star, lost,
            // ownership and spy flags, awards and occupant are not copied.
            for (int i = 0; i < model.affect.collection.Count; i++)
            {
                AttributeInfo attr = model.affect.collection[i];
                this.affect.AddInfo(attr.type, attr.basic);
            }
        }
    }
}
