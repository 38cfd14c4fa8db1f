/*
 * Models one town building built from a BuildAttributeModel template. Copy, called through
 * SetBuilding, takes names, paths, prerequisites and cloned tile lists from the template and
 * rebuilds the requirement attributes. SetBuilding also sets the born skill and the unlocked
 * tiles. UpdateSkill and the skill lookups work on one learned-skill list keyed by templet. Taken
 * slots are capped by the number of born tiles, and the slot queries test row and column against
 * the taken or unlocked lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZStart.Core;
using ZStart.Core.Model;
using ZStart.Core.Enum;
using SelneRo.IO.Enum;

namespace SelneRo.IO.Model
{
    /// <summary>
    /// 城镇建筑
    /// </summary>
    [Serializable]
    public class TerritoryBuildModel : BuildBaseModel
    {
        /// <summary>
        /// 前置城镇
        /// </summary>
        public int preTerritory = 0;
        /// <summary>
        /// 前置建筑
        /// </summary>
        public int preBuild = 0;
        /// <summary>
        /// 前置等级
        /// </summary>
        public int preGrade = 0;
        /// <summary>
        /// 技能拥有
        /// </summary>
        public int skillIimit = 0;
        /// <summary>
        /// 解锁格子
        /// </summary>
        public List<SlotInfo> unlockTiles;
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
        /// 产量
        /// </summary>
        public int produceCount = 0;
        /// <summary>
        /// 产出描述
        /// </summary>
        public int produceHold = 0;
        /// <summary>
        /// 产出描述
        /// </summary>
        public float produceStart = 0f;
        /// <summary>
        /// 自带技能
        /// </summary>
        public SkillAttributeModel bornSkill;
        /// <summary>
        /// 建造状态
        /// </summary>
        public BuildingState state = BuildingState.None;
        /// <summary>
        /// 研究技能
        /// </summary>
        public List<SkillAttributeModel> learnedSkills { get { return this._learnedSkills; } }
        /// <summary>
        /// The private list is serialized through SerializeField and exposed only through the
        /// read-only learnedSkills property.
        /// </summary>
        [SerializeField]
        List<SkillAttributeModel> _learnedSkills = null;
        /// <summary>
        /// 所需
        /// </summary>
        public AttributeModel relyAttribute { get { return this._relyAttribute; } }
        /// <summary>
        /// Has no SerializeField, so Unity leaves this private field out of serialization, unlike
        /// _learnedSkills.
        /// </summary>
        AttributeModel _relyAttribute = null; 
        /// <summary>
        /// 已占用的地块
        /// </summary>
        public List<SlotInfo> takedSlots;
        /// <summary>
        /// 构造方法
        /// </summary>
        public TerritoryBuildModel()
            : base()
        {
            // Every list and the requirement model are created here, so the lookups and Dispose
            // can iterate without null checks.
            this._learnedSkills = new List<SkillAttributeModel>();
            this.unlockTiles = new List<SlotInfo>();
            this._relyAttribute = new AttributeModel();
            this.takedSlots = new List<SlotInfo>();
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public override void Dispose()
        {
            // The lists are emptied in place and stay non-null, so the instance can be filled
            // again afterwards.
            this._learnedSkills.Clear();
            this.unlockTiles.Clear();
            this.takedSlots.Clear();
            this._relyAttribute.Dispose();
        }
        /// <summary>
        /// 获取技能
        /// </summary>
        /// <param name="templet">技能ID</param>
        /// <returns>技能模型</returns>
        public bool HasSkillLearned(int templet)
        {
            // Linear search that returns true on the first learned skill with a matching templet.
            for (int i = 0; i < this._learnedSkills.Count; i++)
            {
                if (this._learnedSkills[i].templet == templet)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// 设置建筑
        /// </summary>
        /// <param name="model">模板</param>
        /// <param name="skill">技能</param>
        /// <param name="slots">地块</param>
        public void SetBuilding(BuildAttributeModel model, SkillAttributeModel skill, List<SlotInfo> slots)
        {
            // Copy replaces the requirements in _relyAttribute with the template's, so calling
            // SetBuilding again does not accumulate requirements.
            this.Copy(model);
            this.bornSkill = skill;
            // Cleared before adding, so calling SetBuilding again replaces the unlocked tiles
            // instead of appending to them. A null or empty slots list leaves no tile unlocked.
            this.unlockTiles.Clear();
            if (slots != null && slots.Count > 0)
                this.unlockTiles.AddRange(slots);
        }
        /// <summary>
        /// 获得学习的技能
        /// </summary>
        /// <param name="templet">技能ID</param>
        /// <returns>技能模型</returns>
        public SkillAttributeModel GetLearnedSkill(int templet)
        {
            // Returns the first learned skill with a matching templet, or null when none matches.
            for (int i = 0; i < this._learnedSkills.Count; i++)
            {
                if (this._learnedSkills[i].templet == templet)
                    return this._learnedSkills[i];
            }
            return null;
        }
        /// <summary>
        /// 更新技能
        /// </summary>
        /// <param name="model">技能模型</param>
        public void UpdateSkill(SkillAttributeModel model)
        {
            if (model == null)
                return;
            // Removes only the first entry with the same templet and then appends the new model.
            // Replacing templet 5 in the list [5, 8] therefore gives [8, 5new].
            for (int i = 0; i < this._learnedSkills.Count; i++)
            {
                if (model.templet == this._learnedSkills[i].templet)
                {
                    this._learnedSkills.RemoveAt(i);
                    break;
                }
            }
            this._learnedSkills.Add(model);
        }
        /// <summary>
        /// 添加武用地设施
        /// </summary>
        /// <param name="info">占领格子</param>
        public void AddTakedSlot(SlotInfo info)
        {
            // Capacity equals the born tile count, with a minimum of 1. Three born tiles allow
            // three taken slots, and no born tiles still allows one.
            int limit = this.bornTiles.Count;
            if (limit < 1)
                limit = 1;
            if (this.takedSlots.Count < limit)
            {
                // A coordinate that is already taken, or a full list, makes the call return
                // without any change.
                for (int i = 0; i < this.takedSlots.Count; i++)
                {
                    if (this.takedSlots[i].row == info.row && this.takedSlots[i].column == info.column)
                        return;
                }
                // Only row and column are copied into a fresh SlotInfo before it is stored.
                SlotInfo slot = new SlotInfo();
                slot.column = info.column;
                slot.row = info.row;
                this.takedSlots.Add(slot);
            }
        }
        /// <summary>
        /// 已占位的格子
        /// </summary>
        /// <param name="row">行</param>
        /// <param name="column">列</param>
        /// <returns>是否占位</returns>
        public bool IsTakedOfSlot(int row, int column)
        {
            // True when any taken slot has both the same row and the same column.
            for (int i = 0; i < this.takedSlots.Count; i++)
            {
                if (this.takedSlots[i].row == row && this.takedSlots[i].column == column)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// 判断格子是否解锁
        /// </summary>
        /// <param name="row">行</param>
        /// <param name="column">列</param>
        /// <returns>是否解锁</returns>
        public bool IsUnlockOfSlot(int row, int column)
        {
            // Checks against unlockTiles, which only SetBuilding fills.
            for (int i = 0; i < this.unlockTiles.Count; i++)
            {
                if (this.unlockTiles[i].row == row && this.unlockTiles[i].column == column)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// 获得是否是资源生产
        /// </summary>
        /// <returns>true is</returns>
        public bool IsProduceResource()
        {
            return false;
        }
        /// <summary>
        /// 获得是否是资源生产
        /// </summary>
        /// <returns>true is</returns>
        public AttributeType GetProduceAttribute()
        {
            return AttributeType.None;
        }
        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="info">复制的模板</param>
        public void Copy(BuildAttributeModel info)
        {
            // A null template leaves every field unchanged.
            if(info == null)
                return;
            this.name = info.name;
            this.type = info.type;
            this.description = info.description;
            this.spritePath = info.spritePath;
            this.assetPath = info.assetPath;
            this.preBuild = info.preBuild;
            this.preGrade = info.preGrade;
            // The skill limit comes from the template's skillUpMax.
            this.skillIimit = info.skillUpMax;
            this.preTerritory = info.preTerritory;
            // The tiles are cloned into new lists of new SlotInfo values, so later edits to this
            // building's tiles do not reach the template's lists.
            this.ownTiles = this.CloneSlots(info.ownTiles.ToArray());
            this.bornTiles = this.CloneSlots(info.bornTiles.ToArray());
            this.protal = info.protal;
            // A fresh model receives the template's entries, which drops any requirements from an
            // earlier Copy.
            this._relyAttribute = new AttributeModel();
            this._relyAttribute.AddInfos(info.attribute.collection.ToArray());
        }
        /// <summary>
        /// Builds a new list with one new SlotInfo for each input element, copying its row and
        /// column in array order.
        /// </summary>
        List<SlotInfo> CloneSlots(SlotInfo[] array)
        {
            List<SlotInfo> result = new List<SlotInfo>();
            for (int i = 0; i < array.Length; i++)
            {
                result.Add( new SlotInfo( array[i].row , array[i].column));
            }
            return result;
        }
    }
}
