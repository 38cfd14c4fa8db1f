namespace SelneRo.IO.Model
{
    /// <summary>
    /// Serializable so Unity can store it; as a struct it is copied on assignment, so changes to a
    /// copy do not reach the original.
    /// </summary>
    [System.Serializable]
    public struct SNSReplyInfo
    {
        /// <summary>
        /// 分享ID
        /// </summary>
        public long id;
        /// <summary>
        /// 分享主人ID
        /// </summary>
        public string owner;
        /// <summary>
        /// 转发者ID
        /// </summary>
        public string shareRole;
        /// <summary>
        /// 转发数量
        /// </summary>
        public long share;
        /// <summary>
        /// 评论者ID
        /// </summary>
        public string commentRole;
        /// <summary>
        /// 评论数量
        /// </summary>
        public long comment;
        /// <summary>
        /// 评论内容
        /// </summary>
        public string content;
        /// <summary>
        /// 分享时间
        /// </summary>
        public string time;
    }
}
