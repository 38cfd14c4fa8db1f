using System;
using ZStart.Core.Enum;

namespace ZStart.Core.Model
{
    /// <summary>
    /// A prop: its template data and, for a prop that is held, how many and whether it is in use.
    /// </summary>
    [Serializable]
    public class PropBaseModel : ZDataBase
    {
        public int templet = 0;
        public PropType mainType = PropType.None;
        public PropColorType color = PropColorType.WHITE;
        public string description = string.Empty;
        public string remark = string.Empty;
        public string spritePath = string.Empty;
        public string assetPath = string.Empty;
        public int number = 0;
        public int score = 0;
        public bool isUsed = false;
        public AttributeModel attribute = new AttributeModel();
        public AttributeModel colorAttribute = new AttributeModel();

        /// <summary>
        /// Takes the template data of a prop from the config; the id, unique id and number stay.
        /// </summary>
        public void UpdateInfo(PropBaseModel info)
        {
            if (info == null) return;
            string uid = UID;
            long id = ID;
            int count = number;
            bool used = isUsed;
            Copy(info);
            UID = uid;
            ID = id;
            number = count;
            isUsed = used;
        }

        public override void Copy(object data)
        {
            PropBaseModel model = data as PropBaseModel;
            if (model == null) return;
            base.Copy(model);
            templet = model.templet;
            mainType = model.mainType;
            color = model.color;
            description = model.description;
            remark = model.remark;
            spritePath = model.spritePath;
            assetPath = model.assetPath;
            number = model.number;
            score = model.score;
            isUsed = model.isUsed;
            attribute.Copy(model.attribute);
            colorAttribute.Copy(model.colorAttribute);
        }
    }
}
