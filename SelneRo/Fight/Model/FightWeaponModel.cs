/*
 * Weapon data built on PropBaseModel with only a pair flag added; Dispose runs the base cleanup
 * first and then clears the flag, and ToString lists name, ID and attributes.
 */
using ZStart.Core.Model;
using ZStart.Core.Util;

namespace SelneRo.Fight.Model
{
    public class FightWeaponModel : PropBaseModel
    {
        /// <summary>
        /// 是否成对
        /// </summary>
        public bool isPair = false;

        public FightWeaponModel()
        {
        }
        public override void Dispose()
        {
            base.Dispose();
            isPair = false;
        }

        public override string ToString()
        {
            string str = "武器信息::" +
                "武器名称 = " + name +
                ";武器ID = " + ID + ";"
                + StringUtil.FormatString<AttributeInfo>(attribute.collection, "属性表");
            return str;
        }
    }
}
