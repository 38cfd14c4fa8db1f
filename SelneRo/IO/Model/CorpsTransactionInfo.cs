using SelneRo.IO;
using SelneRo.IO.Enum;
using ZStart.Core.Enum;

namespace SelneRo.IO.Model
{
    //军团交易信息
    public struct CorpsTransactionInfo
    {
        public CorpsTransactionType type;
        public ActorRaceType race;//种族
        public RoleRelationType relation;//好友
        public long leaderID;//军团长ID
        public string name;//军团名称
        public string leaderName;//军团长名称
        /// <summary>
        /// The leader ID as decimal text.
        /// </summary>
        public string leader { get { return leaderID.ToString(); } }
        public int attack;//军团攻击力
        public int grade;//军团档次
        public int member;//军团成员
        public int noStranger;//破军值
        public long time;//牛皮日期
        public string tip;//联系方式
        public int slots; //军团最大成员数
    }
}
