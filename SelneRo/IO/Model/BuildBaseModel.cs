/*
 * Shared base for building data: type, description, sprite and asset paths, level, portal kind and
 * two slot lists, one for birth positions and one for owned positions. Both lists are filled from
 * strings through PropUtil.StringToSlots and searched by row and column. Copy is virtual, so a
 * subclass calls it first and then copies its own fields.
 */
using System.Collections.Generic;
using ZStart.Core;
using SelneRo.IO.Enum;

namespace SelneRo.IO.Model
{
    /// <summary>
    /// 母类
    /// </summary>
    public class BuildBaseModel : ZDataBase
    {
        /// <summary>
        /// 类型
        /// </summary>
        public int type = 0;

        /// <summary>
        /// 描述
        /// </summary>
        public string description = "";

        /// <summary>
        /// 是否被占用中
        /// </summary>
        public bool isUsing = false;

        /// <summary>
        /// 图片地址
        /// </summary>
        public string spritePath = "";

        /// <summary>
        /// Asset图标地址
        /// </summary>
        public string assetPath = "";

        public int maxCounter = 0;

        /// <summary>
        /// 等级
        /// </summary>
        public int grade = 0;

        /// <summary>
        /// 出生位置
        /// </summary>
        public List<SlotInfo> bornTiles;

        /// <summary>
        /// 拥有位置
        /// </summary>
        public List<SlotInfo> ownTiles;

        /// <summary>
        /// 当前建筑 连接传送门类型
        /// </summary>
        public ProtalType protal = ProtalType.None;

        /// <summary>
        /// Both slot lists are created here, so the add and lookup methods use them without null
        /// checks; Copy may later swap them for another model's lists.
        /// </summary>
        public BuildBaseModel()
        {
            ownTiles = new List<SlotInfo>();
            bornTiles = new List<SlotInfo>();
        }

        /// <summary>
        /// 增加出生点
        /// </summary>
        /// <param name="tiles"></param>
        public void AddBornTile(string tiles)
        {
            // A null parse result returns before clearing, so the old birth slots survive; a
            // parsed array replaces them entirely.
            SlotInfo[] positions = SelneRo.IO.Util.PropUtil.StringToSlots(tiles);
            if (positions == null)
                return;
            bornTiles.Clear();
            bornTiles.AddRange(positions);
        }

        /// <summary>
        /// 增加拥有点
        /// </summary>
        /// <param name="tiles"></param>
        public void AddOwnTile(string tiles)
        {
            SlotInfo[] positions = SelneRo.IO.Util.PropUtil.StringToSlots(tiles);
            if (positions == null)
                return;
            ownTiles.Clear();
            this.ownTiles.AddRange(positions);
        }

        /// <summary>
        /// 是否在出生列表
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        public bool IsInBornSlots(int row, int col)
        {
            // Returns on the first slot whose row and column both match, so duplicates in the list
            // do not change the result; an empty list gives false.
            for (int i = 0; i < bornTiles.Count; i++)
            {
                if (bornTiles[i].row == row && bornTiles[i].column == col)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 是否在所属列表
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        public bool IsInOwnSlots(int row, int col)
        {
            for (int i = 0; i < ownTiles.Count; i++)
            {
                if (ownTiles[i].column == col && ownTiles[i].row == row)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Copies identity, name, type, grade, text, paths, slot lists and portal; isUsing and
        /// maxCounter are left as they are. Data that is not a BuildBaseModel is ignored.
        /// </summary>
        public virtual void Copy(object data)
        {
            if (data is BuildBaseModel)
            {
                BuildBaseModel model = data as BuildBaseModel;
                ID = model.ID;
                UID = model.UID;
                type = model.type;
                name = model.name;
                grade = model.grade;
                description = model.description;
                spritePath = model.spritePath;
                assetPath = model.assetPath;
                // Assigns the lists by reference, so the two models share them afterwards and a
                // Clear in AddOwnTile or AddBornTile on one empties both.
                ownTiles = model.ownTiles;
                bornTiles = model.bornTiles;
                protal = model.protal;
            }
        }
    }
}
