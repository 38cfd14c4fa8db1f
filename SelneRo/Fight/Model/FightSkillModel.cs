/*
 * Extends the skill attribute data with effect models looked up by ID and a runtime ability. The
 * ability is excluded from serialization and stays null until SetAbility is called, and
 * FightActorModel.GetMayUseSkills skips skills in that state.
 */
using System.Collections.Generic;
using UnityEngine;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using ZStart.Core.Util;

namespace SelneRo.Fight.Model
{
    [System.Serializable]
    public class FightSkillModel : SkillAttributeModel
    {
        public List<AbilityEffectModel> bufferEffect;

        /// <summary>
        /// 动态，需要运行时加载  所以不能被序列化
        /// 但是需要编辑器设置，所以能被显示
        /// [System.NonSerialized] 和[SerializeField]会冲突
        /// </summary>
        [System.NonSerialized]
        private AbilityModel _ability;
        public AbilityModel ability
        {
            get
            {
                return _ability;
            }
        }

        public FightSkillModel()
        {
            bufferEffect = new List<AbilityEffectModel>();
        }

        public void AddBufferEffect(AbilityEffectModel model)
        {
            // Effects are appended without an ID check, so GetEffect returns the first one added
            // for an ID.
            bufferEffect.Add(model);
        }

        public void SetAbility(AbilityModel model)
        {
            _ability = model;
        }
        

        public AbilityEffectModel GetEffect(long id)
        {
            // Returns the first effect with the ID, or null.
            for (int i = 0; i < bufferEffect.Count; ++i)
            {
                if (bufferEffect[i].ID == id)
                    return bufferEffect[i];
            }
            return null;
        }

        /// <summary>
        /// 被动buffers: the buffers that the equipped skill passes on to its attacks.
        /// </summary>
        public BufferAttributeModel[] GetPassiveBuffers()
        {
            // Returns a new array built from the inherited buffers, so resizing it leaves the
            // skill's own collection alone.
            return buffers.ToArray();
        }

        /// <summary>
        /// 根据类型获得buffer列表
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<SkillAttributeModel> GetBuffersByType(AttributeType type)
        {
            List<SkillAttributeModel> skills = new List<SkillAttributeModel>();
            return skills;
        }


        public override string ToString()
        {
            return "技能信息::" +
                               "name = " + name
                               + StringUtil.FormatString<BufferAttributeModel>(buffers, "buffers");
        }
    }

}
