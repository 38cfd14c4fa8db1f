/*
 * Describes a home building: the long skill types it opens and an ordered list of
 * BuildAttributeModel entries, one per upgrade level. Level entries are appended with
 * AddAttribute. They are looked up by skill template, ID, grade or prerequisite with a linear scan
 * that returns the first match in insertion order, or null. GetUnlockSlots merges the base birth
 * slots with the open tiles of every level reached.
 */
using System.Collections.Generic;

using ZStart.Core;
using ZStart.Core.Util;
using ZStart.Core.Model;

namespace SelneRo.IO.Model
{
    /// <summary>
    /// 老家建筑基本属性
    /// </summary>
    public class BuildingModel : BuildBaseModel
    {
        /// <summary>
        /// 开放建筑技能
        /// </summary>
        private List<long> _skillTemplets;

        /// <summary>
        /// 开放建筑技能
        /// </summary>
        public string skillTypes
        {
            // Formats the live list; the setter clears it first and adds only what StringToLongs
            // returns, so an unparsable value leaves the skill list empty.
            get { return ListUtil.ArrayToString<long>(_skillTemplets.ToArray()); }
            set
            {
                _skillTemplets.Clear();
                long[] templets = StringUtil.StringToLongs(value);
                if (templets != null)
                    _skillTemplets.AddRange(templets);
            }
        }

        /// <summary>
        /// 开放建筑技能数量
        /// </summary>
        public int skillCount { get { return _skillTemplets.Count; } }

        /// <summary>
        /// 所有技能 
        /// </summary>
        public List<long> skills { get { return _skillTemplets; } }

        /// <summary>
        /// 建筑等级属性
        /// </summary>
        public List<BuildAttributeModel> upAttributes;

        /// <summary>
        /// 构造
        /// </summary>
        public BuildingModel()
        {
            _skillTemplets = new List<long>();
            upAttributes = new List<BuildAttributeModel>();
        }

        /// <summary>
        /// 叠加属性模板
        /// </summary>
        /// <param name="model"></param>
        public void AddAttribute(BuildAttributeModel model)
        {
            // A null model is ignored; duplicate grades are not checked, so GetUpAttributeByGrade
            // returns whichever matching entry was added first.
            if (model == null)
                return;
            upAttributes.Add(model);
        }

         /// <summary>
        /// 是否存在类型的技能
        /// </summary>
        /// <param name="skill"></param>
        /// <returns></returns>
        public bool HasSkillType(long skill)
        {
            for (int i = 0; i < _skillTemplets.Count; i++)
            {
                if (_skillTemplets[i] == skill)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 获得解锁中的可用slots
        /// </summary>
        /// <param name="lv"></param>
        /// <returns></returns>
        public List<SlotInfo> GetUnlockSlots(int lv)
        {
            // A new list is built on each call, so callers may change it without touching the
            // model's own lists.
            List<SlotInfo> slots = new List<SlotInfo>();
            if (bornTiles.Count > 0)
                slots.AddRange(bornTiles);
            for (int i = 0; i < upAttributes.Count; i++)
            {
                BuildAttributeModel model = upAttributes[i];
                // Every level at or below lv adds its open tiles, and duplicates are not removed.
                // Example: two birth tiles, grade 1 opening three tiles and grade 2 opening one;
                // lv 1 gives 5 slots, lv 2 gives 6.
                if (model.grade <= lv && model.openTiles.Count > 0)
                {
                    slots.AddRange(model.openTiles);
                }
            }
            return slots;
        }

        /// <summary>
        /// 获得技能等级属性
        /// </summary>
        /// <param name="templet"></param>
        /// <returns></returns>
        public BuildAttributeModel GetUpAttributeBySkill(int templet)
        {
            for (int i = 0; i < upAttributes.Count; i++)
            {
                // Returns the first level entry whose template list contains the template, so if
                // several levels list it the earliest added wins.
                if (upAttributes[i].IsOpenSkill(templet))
                    return upAttributes[i];
            }
            return null;
        }

        /// <summary>
        /// 获得等级属性
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public BuildAttributeModel GetUpAttributeByID(long id)
        {
            for (int i = 0; i < upAttributes.Count; i++)
            {
                // Compares against the ID inherited from ZDataBase; no match gives null.
                if (upAttributes[i].ID == id)
                    return upAttributes[i];
            }
            return null;
        }

        /// <summary>
        /// 获得等级属性
        /// </summary>
        /// <param name="lv"></param>
        /// <returns></returns>
        public BuildAttributeModel GetUpAttributeByGrade(int lv)
        {
            for (int i = 0; i < upAttributes.Count; i++)
            {
                if (upAttributes[i].grade == lv)
                    return upAttributes[i];
            }
            return null;
        }

        /// <summary>
        /// 获得等级属性
        /// </summary>
        /// <param name="lv"></param>
        /// <returns></returns>
        public BuildAttributeModel GetUpAttributeByPre(int lv)
        {
            for (int i = 0; i < upAttributes.Count; i++)
            {
                // Matches on preGrade alone, whatever preBuild is; the two-argument overload below
                // requires both to match.
                if (upAttributes[i].preGrade == lv)
                    return upAttributes[i];
            }
            return null;
        }

        /// <summary>
        /// 获得等级属性
        /// </summary>
        /// <param name="preType">前缀类型</param>
        /// <param name="preLV">前缀等级</param>
        /// <returns></returns>
        public BuildAttributeModel GetUpAttributeByPre(int preType, int preLV)
        {
            for (int i = 0; i < upAttributes.Count; i++)
            {
                if (upAttributes[i].preBuild == preType && upAttributes[i].preGrade == preLV)
                    return upAttributes[i];
            }
            return null;
        }
    }
}
