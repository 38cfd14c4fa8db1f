/*
 * Holds a friend's summary for display and turns raw image bytes into a Unity sprite for the head
 * icon.
 */
using UnityEngine;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Util;


namespace SelneRo.IO.Model
{
    public class FriendDetail
    {
        /// <summary>
        /// 唯一ID
        /// </summary>
        public string uid;
        /// <summary>
        /// 名称
        /// </summary>
        public string name;
        /// <summary>
        /// 图标资源
        /// </summary>
        public Sprite icon;
        /// <summary>
        /// 印记
        /// </summary>
        public ActorRaceType race;

        /// <summary>
        /// 等级
        /// </summary>
        public int grade;

        public void SetHead(byte[] bytes)
        {
            if (ListUtil.IsNull<byte>(bytes))
                return;

            icon = new Sprite();

            // 80 by 80 is only a starting size: LoadImage replaces the contents and resizes the
            // texture to the decoded image, and the sprite spans the actual size with its pivot at
            // the bottom-left.
            Texture2D tex = new Texture2D(80, 80);

            tex.LoadImage(bytes);

            icon = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
        }
    }
}
