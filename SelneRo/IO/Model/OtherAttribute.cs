/*
 * Defines small serializable value types: a rule that converts one attribute value into another, a
 * set of such rules, and a contact entry compared by uid. The rule set finds the first matching
 * rule and applies its linear formula with an optional cap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Model;

namespace SelneRo.IO.Model
{
    [Serializable]
    public struct ConvertInfo
    {
        /// <summary>
        /// 从哪个属性类型转换的
        /// </summary>
        public AttributeType form;

        /// <summary>
        /// 最终可转换的属性类型
        /// </summary>
        public AttributeType to;

        /// <summary>
        /// 转换系数
        /// </summary>
        public float offset;

        /// <summary>
        /// 基础加成
        /// </summary>
        public float basic;

        /// <summary>
        /// 最大转换值
        /// </summary>
        public int max;

        /// <summary>
        /// 获得转换后得值
        /// </summary>
        /// <param name="fromVal"></param>
        /// <returns></returns>
        public int GetFinal(float fromVal)
        {
            // A zero input gives 0 even when basic is set. Otherwise val = round(basic + offset ×
            // fromVal), capped only when max is positive. Example: basic 10, offset 0.5 and input
            // 30 give 25; with max 20 the result is 20.
            if (fromVal == 0)
                return 0;
            int val = Mathf.RoundToInt(basic + offset * fromVal);
            if (max > 0 && val > max)
                val = max;
            return val;
        }
    }

    /// <summary>
    /// 经典属性数据
    /// </summary>
    [Serializable]
    public struct ConvertAttributeInfo
    {
        /// <summary>
        /// 转换对象列表
        /// </summary>
        public List<ConvertInfo> infoList;

        public void AddInfo(ConvertInfo info)
        {
            // The list is created on the first add; because this is a struct, a copy made before
            // that gets no list, and copies made after share the one list.
            if (infoList == null)
                infoList = new List<ConvertInfo>();
            infoList.Add(info);
        }

        /// <summary>
        /// 根据要求转换的值
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="fromVal"></param>
        /// <returns></returns>
        public int GetFinal(AttributeType from, AttributeType to, float fromVal)
        {
            // infoList must already exist, since it is used without a null check. With no matching
            // rule the input comes back truncated toward zero, so 7.9 gives 7.
            for (int i = 0; i < infoList.Count; i++)
            {
                ConvertInfo info = infoList[i];
                if (info.form == from && info.to == to)
                {
                    return info.GetFinal(fromVal);
                }
            }
            return (int)fromVal;
        }

        public int GetFinal(AttributeModel model, AttributeType dest)
        {
            for (int i = 0; i < infoList.Count; i++)
            {
                ConvertInfo info = infoList[i];
                // Only the target type is matched; the first rule for dest reads its source value
                // from model.GetBasic, and no rule gives 0.
                if (info.to == dest)
                {
                    float fromVal = model.GetBasic(info.form);
                    return info.GetFinal(fromVal);
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// 联系人
    /// </summary>
    [Serializable]
    public struct ContactInfo
    {
        public string uid;
        public string relation;

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            else if (!(obj is ContactInfo))
                return false;
            else if (((ContactInfo)obj).uid == uid)
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
