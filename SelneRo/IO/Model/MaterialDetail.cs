using ZStart.Core.Enum;

namespace SelneRo.IO.Model
{
    /// <summary>
    /// 材料详情
    /// </summary>
    public class MaterialDetail
    {
        /// <summary>
        /// 类型
        /// </summary>
        public PropColorType type;
        /// <summary>
        /// 数量
        /// </summary>
        public int count;
        /// <summary>
        /// 更新数量
        /// </summary>
        /// <param name="num"></param>
        public void UpdateCount(int num)
        {
            this.count = num;
        }
    }
}
