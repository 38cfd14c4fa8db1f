using System;
using System.Collections.Generic;
using UnityEngine;
using SelneRo.IO.Util;
using SelneRo.IO;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using ZStart.Core.Controller;

namespace SelneRo.IO.Model
{
    /// <summary>
    /// Attributes come in three parts, base, equipment and skill, which are combined on demand into
    /// finalAttribute.
    /// </summary>
    [Serializable]
    public class ActorModel : ZStart.Core.ZDataBase
    {
        public ActorRaceType race = ActorRaceType.MONSTER;
        public RoleType roleType = RoleType.Slave;
        public int exp = 0;
        public int nextExp = 0; //下一等级所需经验

        public uint battleNumber = 0;   //参与战斗的次数
        public uint winNumber = 0;      //战胜的次数
        public uint bossNumber = 0; //杀掉boss数量
        public uint winBossNumber = 0;  //杀boss胜利的次数
        public bool isBattlte = false;  //Ai是否开启战斗状态

        public string prefix = "";
        /// <summary>
        /// 生日索引
        /// </summary>
        public int birthNumber = 0;

        /// <summary>
        /// 成长率
        /// </summary>
        public float growRate = 0f;//浮点型

        public uint age = 0;

        /// <summary>
        /// Always true, whatever the skills are.
        /// </summary>
        public bool isNewSkill { get { return true; } }

        /// <summary>
        /// 所有属性值的总合
        /// </summary>
        public uint combat { get { return GetCombat(mBaseAttribute) + GetCombat(mSkillAttribute); } }
        /// <summary>
        /// 装备评分
        /// </summary>
        public int equipScore
        {
            get
            {
                int score = 0;
                for (int i = 0; i < _props.Count; ++i)
                {
                    score += _props[i].score;
                }
                return score;
            }
        }
        /// <summary>
        /// 技能评分
        /// </summary>
        public int skillScore
        {
            get
            {
                int score = 0;
                for (int i = 0; i < _skills.Count; ++i)
                {
                    score += _skills[i].score;
                }
                return score;
            }
        }
        /// <summary>
        /// 模板
        /// </summary>
        public PropAttributeModel info
        {
            get { return _info; }
        }
        /// <summary>
        /// 装备的道具集
        /// </summary>
        /// <value>The props.</value>
        public List<PropBaseModel> props
        {
            get { return _props; }
        }

        /// <summary>
        /// 拥有的技能集
        /// </summary>
        /// <value>The skills.</value>
        public List<ZStart.Core.Model.SkillAttributeModel> skills
        {
            get { return _skills; }
        }

        /// <summary>
        /// 拥有的技能集
        /// </summary>
        /// <value>The skills.</value>
        public List<ZStart.Core.Model.SkillAttributeModel> activedSkills
        {
            // Builds a new list on each read. A skill counts as active when it is marked used or
            // is an Attribute-type skill.
            get 
            {
                List<SkillAttributeModel> result = new List<SkillAttributeModel>();
                for (int i = 0; i < _skills.Count; ++i)
                {
                    if (_skills[i].isUsed || _skills[i].type == SkillType.Attribute)
                        result.Add(_skills[i]);
                }
                return result;
            }
        }

        [SerializeField]
        protected ZStart.Core.Model.AttributeModel mPropAttribute = null;

        [SerializeField]
        protected ZStart.Core.Model.AttributeModel mSkillAttribute = null;

        [SerializeField]
        private ZStart.Core.Model.AttributeModel mFinalAttribute = null;

        //浮动属性，表示穿戴装备时会不断变化
        public ZStart.Core.Model.AttributeModel propAttribute
        {
            get
            {
                return mPropAttribute;
            }
        }

        public ZStart.Core.Model.AttributeModel skillAttribute
        {
            get
            {
                return mSkillAttribute;
            }
        }
        public ZStart.Core.Model.AttributeModel basicAttribute
        {
            get
            {
                return mBaseAttribute;
            }
        }

        /// <summary>
        /// Rebuilds the shared cached model on every read, so a reference obtained earlier changes
        /// when this is read again. Base, equipment and skill values are summed first. Then each
        /// positive base percent is added on top of that total, for example a total attack of 200
        /// with 10 percent gives 220.
        /// </summary>
        public ZStart.Core.Model.AttributeModel finalAttribute
        {
            get
            {
                mFinalAttribute.Dispose();
                mFinalAttribute.CumulateInfo(mBaseAttribute);
                mFinalAttribute.CumulateInfo(mPropAttribute);
                mFinalAttribute.CumulateInfo(mSkillAttribute);
                //如果百分比不为0或做计算
                for (int i = 0; i < mBaseAttribute.collection.Count; ++i)
                {
                    AttributeInfo info = mBaseAttribute.collection[i];
                    if (info.percent > 0)
                    {
                        mFinalAttribute.CumulateInfo(info.type, mFinalAttribute.GetBasic(info.type) * info.percent * 0.01f);
                    }
                }
                return mFinalAttribute;
            }
        }

        public Sprite sprite
        {
            get
            {
                // Looks the icon up by UID each time, and the result may be null.
                return ZStart.Core.Controller.ZIconController.Instance.GetOtherSprite(UID);
            }
        }

        public byte[] headBytes
        {
            get
            {
                Sprite tmp = sprite;
                // JPG encoding needs a readable texture and allocates a new array on each call.
                if (tmp != null)
                    return tmp.texture.EncodeToJPG();
                return null;
            }
        }

        [SerializeField]
        private PropAttributeModel _info = null;
        /// <summary>
        /// 装备的道具集
        /// </summary>
        /// <value>The props.</value>
        [SerializeField]
        private List<PropBaseModel> _props = null;

        /// <summary>
        /// 拥有的技能集
        /// </summary>
        /// <value>The props.</value>
        [SerializeField]
        private List<SkillAttributeModel> _skills = null;

        /// <summary>
        /// 基础属性
        /// </summary>
        [SerializeField]
        protected ZStart.Core.Model.AttributeModel mBaseAttribute = null;

        public ConvertAttributeInfo convertAttribute;
        public RaceInfo raceInfo;

        public ActorModel()
        {
            _props = new List<PropBaseModel>();
            _skills = new List<SkillAttributeModel>();
            mBaseAttribute = new AttributeModel();
            mPropAttribute = new AttributeModel();
            mSkillAttribute = new AttributeModel();
            mFinalAttribute = new AttributeModel();
        }

        /// <summary>
        /// Path and attack are weighted by 100. Stamina is scaled by the gap between time and path,
        /// and the rest are added as they are. For example, path 2, attack 10, time 5, stamina 3
        /// and all else 0 gives 1200 + 9 = 1209. The result is truncated toward zero when cast to
        /// uint.
        /// </summary>
        private uint GetCombat(ZStart.Core.Model.AttributeModel model)
        {
            float attack = model.GetBasic(AttributeType.ATTACK);
            float stamina = model.GetBasic(AttributeType.STAMINA);
            float hp = model.GetBasic(AttributeType.HP);
            float mp = model.GetBasic(AttributeType.MP);
            float armor = model.GetBasic(AttributeType.ARMOR);
            float resistance = model.GetBasic(AttributeType.RESISTANCE);
            float reduceDamage = model.GetBasic(AttributeType.REDUCEDAMAGE);
            float hit = model.GetBasic(AttributeType.HIT);
            float path = model.GetBasic(AttributeType.PATH);
            float time = model.GetBasic(AttributeType.TIME);
            //加权求各参数的总和
            return (uint)((path + attack) * 100 + Mathf.Abs(time - path) * stamina + hit + reduceDamage + hp + resistance + mp + armor);
        }

        //设置模板
        public void SetTemplate(PropAttributeModel model)
        {
            // With no template, an empty one is made and takes the actor's name. Otherwise the
            // actor takes the template's name.
            if (model == null)
            {
                this._info = new PropAttributeModel();
                this._info.name = this.name;
            }
            else
            {
                this._info = model;
                this.name = model.name;
            }
        }
        //Props
        public void AddProp(PropBaseModel model)
        {
            // Replaces any equipped prop with the same UID, so props stay unique by UID.
            if (model == null)
                return;
            for (int i = 0; i < _props.Count; ++i)
            {
                if (_props[i].UID == model.UID)
                {
                    _props.RemoveAt(i);
                    break;
                }
            }
            _props.Add(model);
        }

        public void AddSkill(SkillAttributeModel model)
        {
            if (model == null)
                return;
            _skills.Add(model);
        }

        public void UpdateSkill(long id, bool active)
        {
            for (int i = 0; i < _skills.Count; ++i)
            {
                if (_skills[i].ID == id)
                {
                    _skills[i].isUsed = active;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets every skill to used or unused, so any skill missing from the array becomes
        /// inactive.
        /// </summary>
        public void ActiveSkills(long[] array)
        {
            for (int i = 0; i < _skills.Count; ++i)
            {
                if (ZStart.Core.Util.ListUtil.HasElement(array, _skills[i].ID))
                {
                    _skills[i].isUsed = true;
                }
                else
                {
                    _skills[i].isUsed = false;
                }
            }
        }

        public List<SkillAttributeModel> GetSkills(SkillType type)
        {
            List<SkillAttributeModel> collection = new List<SkillAttributeModel>();
            for (int i = 0; i < _skills.Count; ++i)
            {
                SkillAttributeModel model = _skills[i];
                if (model != null && model.type == type)
                    collection.Add(model);
            }
            return collection;
        }

        public List<SkillAttributeModel> GetUsedSkills(SkillType type)
        {
            List<SkillAttributeModel> collection = new List<SkillAttributeModel>();
            for (int i = 0; i < _skills.Count; ++i)
            {
                SkillAttributeModel model = _skills[i];
                if (model != null && model.type == type && model.isUsed)
                    collection.Add(model);
            }
            return collection;
        }

        public void SetRaceConvert(RaceInfo info, ConvertAttributeInfo convert)
        {
            raceInfo = info;
            convertAttribute = convert;
        }
        //通过对象初始属性
        public void UpdateBasicAttributes()
        {
            mBaseAttribute.Dispose();
            AttributeModel model = raceInfo.GetLifeInfo(1);
            if (model == null)
                return;
            for(int i = 0; i < model.collection.Count; ++i)
            {
                mBaseAttribute.AddInfo(model.collection[i]);
            }
        }

        public void UpdatePropAttributes()
        {
            mPropAttribute.Dispose();
            for (int i = 0; i < _props.Count; ++i)
            {
                PropBaseModel model = _props[i];
                mPropAttribute.CumulateInfo(model.attribute);
                mPropAttribute.CumulateInfo(model.colorAttribute);
            }
        }

        /// <summary>
        /// Returns the progress ratio. If nextExp is 0 the float division gives infinity or NaN
        /// rather than throwing.
        /// </summary>
        public float UpdateExp(int offset)
        {
            exp += offset;
            return (float)exp / (float)nextExp;
        }

        public void UpdateSkillAttributes()
        {
            mSkillAttribute.Dispose();
            for (int i = 0; i < skills.Count; ++i)
            {
                SkillAttributeModel model = skills[i];
                mSkillAttribute.CumulateInfo(model.passAttribute);
            }
        }

        /// <summary>
        /// As in finalAttribute, the percent is a whole number (10 adds 10 percent); the result is
        /// rounded to the nearest integer.
        /// </summary>
        public int GetFinalAttribute(AttributeType type)
        {
            //初始+技能+装备
            float value = mBaseAttribute.GetBasic(type) + mSkillAttribute.GetBasic(type) + mPropAttribute.GetBasic(type);
            value *= (1 + mBaseAttribute.GetPercent(type) * 0.01f);
            return Mathf.RoundToInt(value);
        }

        public ZStart.Core.Model.SkillAttributeModel GetSkillByTemplet(int templet)
        {
            for (int i = 0; i < _skills.Count; ++i)
            {
                if (_skills[i].templet == templet)
                    return _skills[i];
            }
            return null;
        }

        public ZStart.Core.Model.SkillAttributeModel GetSkill(long id)
        {
            for (int i = 0; i < _skills.Count; ++i)
            {
                if (_skills[i].ID == id)
                    return _skills[i];
            }
            return null;
        }

        public PropBaseModel GetProp(string uid)
        {
            for (int i = 0; i < _props.Count; ++i)
            {
                if (_props[i].UID == uid)
                    return _props[i];
            }
            return null;
        }

        public PropBaseModel GetProp(PropType type)
        {
            for (int i = 0; i < _props.Count; ++i)
            {
                if (_props[i].mainType == type)
                    return _props[i];
            }
            return null;
        }

        /// <summary>
        /// Returns the first equipped prop among the part's types, in the order PropUtil lists
        /// them.
        /// </summary>
        public PropBaseModel GetProp(ZStart.Core.Enum.ActorPartType part)
        {
            List<ZStart.Core.Enum.PropType> list = PropUtil.GetTypesByPart(part);
            for (int i = 0; i < list.Count; ++i)
            {
                PropBaseModel m = GetProp(list[i]);
                if (m != null) 
                    return m;
            }
            return null;
        }

        /// <summary>
        /// Removes the old prop before adding, so swapping in a prop with the same UID still leaves
        /// one copy.
        /// </summary>
        public void ChangeProp(string srcProp, PropBaseModel destProp)
        {
            RemoveProp(srcProp);
            AddProp(destProp);
        }

        public void RemoveSkill(long id)
        {
            for (int i = 0; i < _skills.Count; ++i)
            {
                if (_skills[i].ID == id)
                {
                    _skills.RemoveAt(i);
                    break;
                }
            }
        }

        public void RemoveProp(string uid)
        {
            for (int i = 0; i < _props.Count; ++i)
            {
                if (_props[i].UID == uid)
                {
                    _props.RemoveAt(i);
                    break;
                }
            }
        }
    }
}
