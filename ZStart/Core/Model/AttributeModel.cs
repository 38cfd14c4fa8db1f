using System;
using System.Collections.Generic;
using ZStart.Core.Enum;

namespace ZStart.Core.Model
{
    /// <summary>
    /// A set of attributes, at most one per type.
    /// </summary>
    [Serializable]
    public class AttributeModel : ZDataBase
    {
        public int grade = 0;
        public List<AttributeInfo> collection = new List<AttributeInfo>();

        public AttributeInfo GetInfo(AttributeType type)
        {
            for (int i = 0; i < collection.Count; i++)
            {
                if (collection[i].type == type) return collection[i];
            }
            return null;
        }

        public bool HasAttribute(AttributeType type)
        {
            return GetInfo(type) != null;
        }

        /// <summary>
        /// Puts the attribute in the set; one of the same type is replaced.
        /// </summary>
        public void AddInfo(AttributeInfo info)
        {
            if (info == null) return;
            for (int i = 0; i < collection.Count; i++)
            {
                if (collection[i].type == info.type)
                {
                    collection[i] = info;
                    return;
                }
            }
            collection.Add(info);
        }

        public void AddInfos(AttributeInfo[] infos)
        {
            if (infos == null) return;
            for (int i = 0; i < infos.Length; i++) AddInfo(infos[i]);
        }

        /// <summary>
        /// Sets the base value of a type.
        /// </summary>
        public void AddInfo(AttributeType type, float basic)
        {
            AddInfo(type, basic, 0f, 0f, 0);
        }

        public void AddInfo(AttributeType type, float basic, float percent, float up, int max)
        {
            AttributeInfo info = new AttributeInfo(type);
            info.basic = basic;
            info.current = basic;
            info.percent = percent;
            info.up = up;
            info.max = max;
            AddInfo(info);
        }

        /// <summary>
        /// Adds to the base value of a type; a type not in the set starts from 0.
        /// </summary>
        public void CumulateInfo(AttributeType type, float value)
        {
            AttributeInfo info = GetInfo(type);
            if (info == null)
            {
                AddInfo(type, value);
                return;
            }
            info.basic += value;
            info.current += value;
            info.increment = value;
        }

        /// <summary>
        /// Adds every attribute of another set to this one.
        /// </summary>
        public void CumulateInfo(AttributeModel model)
        {
            if (model == null) return;
            for (int i = 0; i < model.collection.Count; i++)
            {
                AttributeInfo other = model.collection[i];
                AttributeInfo info = GetInfo(other.type);
                if (info == null)
                {
                    collection.Add(other.Clone());
                    continue;
                }
                info.basic += other.basic;
                info.current += other.current;
                info.percent += other.percent;
                info.up += other.up;
                info.max += other.max;
            }
        }

        public float GetBasic(AttributeType type)
        {
            AttributeInfo info = GetInfo(type);
            return info == null ? 0f : info.basic;
        }

        public float GetPercent(AttributeType type)
        {
            AttributeInfo info = GetInfo(type);
            return info == null ? 0f : info.percent;
        }

        public float GetMax(AttributeType type)
        {
            AttributeInfo info = GetInfo(type);
            return info == null ? 0f : info.max;
        }

        /// <summary>
        /// Takes copies of the attributes of another set, in place of its own.
        /// </summary>
        public override void Copy(object data)
        {
            AttributeModel model = data as AttributeModel;
            if (model == null) return;
            base.Copy(model);
            grade = model.grade;
            collection.Clear();
            for (int i = 0; i < model.collection.Count; i++) collection.Add(model.collection[i].Clone());
        }

        public override void Dispose()
        {
            collection.Clear();
        }
    }
}
