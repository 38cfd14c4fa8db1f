using UnityEngine;

namespace SelneRo.IO.Model
{
    /// <summary>
    /// 远征
    /// </summary>
    public class RequisitionDetail
    {
        /// <summary>
        /// UID
        /// </summary>
        public string uid;
        /// <summary>
        /// 名称
        /// </summary>
        public string name;
        /// <summary>
        /// 备注
        /// </summary>
        public string remark;
        /// <summary>
        /// 头像
        /// </summary>
        public Sprite head;
        /// <summary>
        /// 设置头像
        /// </summary>
        /// <param name="bytes">二进制</param>
        public void SetHead(byte[] bytes)
        {
            // Null or empty data keeps the current head.
            if (bytes == null || bytes.Length < 1)
                return;
            // LoadImage resizes the 80x80 starting texture to the image's real size, and the
            // sprite covers the whole texture with its pivot at the bottom-left.
            Texture2D temp = new Texture2D(80, 80);
            temp.LoadImage(bytes);
            this.head = Sprite.Create(temp, new Rect(0, 0, temp.width, temp.height), Vector2.zero);
        }
    }
}
