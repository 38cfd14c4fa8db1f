using SelneRo.IO.Enum;
namespace SelneRo.IO.Model
{
    /// <summary>
    /// 大厅信息
    /// </summary>
    public struct LobbyInfo
    {
        /// <summary>
        /// 服务器地址
        /// </summary>
        public string host;
        /// <summary>
        /// 服务器端口
        /// </summary>
        public int port;
        /// <summary>
        /// 状态
        /// </summary>
        public ServerState state;
    }

}
