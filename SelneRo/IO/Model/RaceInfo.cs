using System;
using System.Collections.Generic;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Model;

namespace SelneRo.IO.Model
{
    /// <summary>
    /// 种族信息
    /// </summary>
    [Serializable]
    public struct RaceInfo
    {
        /// <summary>
        /// 种族
        /// </summary>
        public ActorRaceType type;
        /// <summary>
        /// 种族名称
        /// </summary>
        public string name;
        /// <summary>
        /// 描述
        /// </summary>
        public string desc;
        /// <summary>
        /// 备注
        /// </summary>
        public string remark;
        /// <summary>
        /// 精灵
        /// </summary>
        public string sprite;
        /// <summary>
        /// 资源
        /// </summary>
        public string asset;
        /// <summary>
        /// 属性
        /// </summary>
        public AttributeType attribute;
        /// <summary>
        /// 新手期影响
        /// </summary>
        public List<AttributeModel> lifeList;
        /// <summary>
        /// 添加信息
        /// </summary>
        /// <param name="info"></param>
        public void AddLifeInfo(AttributeModel info)
        {
            if(this.lifeList == null)
                this.lifeList = new List<AttributeModel>();
            this.lifeList.Add(info);
        }
        /// <summary>
        /// 获取影响
        /// </summary>
        /// <param name="age">年龄</param>
        /// <returns>模型</returns>
        public AttributeModel GetLifeInfo(int age)
        {
            if (this.lifeList == null)
                return null;
            for (int i = 0; i < this.lifeList.Count; i++)
            {
                // An age with an exact ID match returns that entry. Otherwise, an age above the
                // last entry's ID gets the last entry, and any other age gets the first. This
                // assumes the list is sorted by ID ascending and is not empty.
                if (this.lifeList[i].ID == age)
                    return this.lifeList[i];
            }
            if (age > MaxAge())
                return this.lifeList[this.lifeList.Count - 1];
            return this.lifeList[0];
        }
        /// <summary>
        /// 最小生命
        /// </summary>
        /// <returns>最小值</returns>
        public int MinAge()
        {
            if (this.lifeList == null)
                return 0;
            // Throws if the list was created but is empty; a null list gives 0.
            return (int)this.lifeList[0].ID;
        }
        /// <summary>
        /// 最大生命
        /// </summary>
        /// <returns>最大值</returns>
        public int MaxAge()
        {
            if (this.lifeList == null)
                return 0;
            return (int)this.lifeList[this.lifeList.Count - 1].ID;
        }
    }
}
