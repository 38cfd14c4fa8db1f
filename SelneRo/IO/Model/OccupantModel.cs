using System;
using UnityEngine;
using ZStart.Core;
using ZStart.Core.Model;
using ZStart.Core.Enum;
using ZStart.Core.Util;

namespace SelneRo.IO.Model
{
    /// <summary>
    /// 占领者
    /// </summary>
    [Serializable]
    public class OccupantModel : ZDataBase
    {
        /// <summary>
        /// 头像精灵
        /// </summary>
        public Sprite headIcon;
        /// <summary>
        /// NPC
        /// </summary>
        public long npc = 0L;
        /// <summary>
        /// NPC
        /// </summary>
        public bool isNPC = false;
        /// <summary>
        /// 等级
        /// </summary>
        public int grade = 0;
        /// <summary>
        /// 技能
        /// </summary>
        public long[] skills = null;
        /// <summary>
        /// 性别
        /// </summary>
        public int sex = 3;
        /// <summary>
        /// 评分
        /// </summary>
        public int score { 
            get {
                // If Node_Defense_Force is 0, the division yields Infinity or NaN and the rounded
                // score is meaningless. Example: 50 / 100 * 100 * 1.1 = 55.
                float temp = this.attribute.GetBasic(AttributeType.Sceond_Force);
                float max = this.attribute.GetBasic(AttributeType.Node_Defense_Force);
                return Mathf.RoundToInt((temp / max) * 100 * 1.1f);
            } 
        }
        /// <summary>
        /// 属性
        /// </summary>
        public AttributeModel attribute = null;
        /// <summary>
        /// 掠夺
        /// </summary>
        public AttributeModel award = null;
        /// <summary>
        /// 军衔等级
        /// </summary>
        public int level = 0;
        /// <summary>
        /// 模板ID
        /// </summary>
        public int templet = 0;
        /// <summary>
        /// 初始化
        /// </summary>
        public OccupantModel()
        {
            this.award = new AttributeModel(); 
            this.attribute = new AttributeModel();
        }
        /// <summary>
        /// 释放
        /// </summary>
        public override void Dispose()
        {
            this.award.Dispose();
            this.attribute.Dispose();
        }
        /// <summary>
        /// 设置头像
        /// </summary>
        /// <param name="bytes"></param>
        public void SetHead(byte[] bytes)
        {
            // Empty or null data keeps the current icon.
            if (ListUtil.IsNull<byte>(bytes))
                return;
            if (this.headIcon == null)
                this.headIcon = new Sprite();
            // The 80x80 size is only a starting size. LoadImage resizes the texture to the image's
            // own size, and the sprite covers the whole loaded texture with its pivot at the
            // bottom-left.
            Texture2D temp = new Texture2D(80, 80);
            temp.LoadImage(bytes);
            this.headIcon = Sprite.Create(temp, new Rect(0, 0, temp.width, temp.height), Vector2.zero);
        }

        /// <summary>
        /// Same ratio as score but with a caller-supplied multiplier; score equals GetScore(1.1f).
        /// </summary>
        public int GetScore(float addition)
        {
            float temp = this.attribute.GetBasic(AttributeType.Sceond_Force);
            float max = this.attribute.GetBasic(AttributeType.Node_Defense_Force);
            return Mathf.RoundToInt((temp / max) * 100 * addition);
        }

        public void AddSkill(SkillAttributeModel model)
        {
            if (model == null)
                return;
            for (int i = 0; i < model.actAttribute.collection.Count; i++)
            {
                var attr = model.actAttribute.collection[i];
                // Skill values are added onto existing attributes, not replacing them, so adding
                // the same skill twice doubles its effect.
                this.attribute.CumulateInfo(attr.type, attr.basic);
            }

        }

        public int GetSkillValue(AttributeType type)
        {
            // The attribute value for the given type (0 when it has none), however many entries
            // the collection holds.
            return (int)this.attribute.GetBasic(type);
        }
    }
}
