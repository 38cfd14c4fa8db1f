/*
 * Territory state: world nodes, news, the latest battle award and battle counters. Nodes are found
 * by linear scans on ID, grid slot or type. UpdateNodesState recalculates their lock flags, which
 * GetNextNode then reads to pick the next target. isUpgrade and autoNextNode are read-once flags:
 * reading returns the value and resets it to false. Replacing or clearing the award disposes the
 * old one, and Dispose disposes every node.
 */
using System;
using ZStart.Core;
using UnityEngine;
using ZStart.Core.Enum;
using System.Collections.Generic;
using SelneRo.IO.Enum;

namespace SelneRo.IO.Model
{
    /// <summary>
    /// 领地信息
    /// </summary>
    [Serializable]
    public class TerritoryModel : ZDataBase
    {
        /// 领地等级
        public int grade=0;

        /// 剩于时间
        public int surplusTime=0;

        /// 是否升级
        private bool _upgrade=false;

        /// 是否已升级
        public bool isUpgrade{
            get{
                // Reading consumes the flag, so only the first read after it is set sees true.
                bool upgrade=_upgrade;
                _upgrade=false;
                return upgrade;
            }
            set{
                _upgrade=value;
            }
        }

        /// 每个星级对应的奖励
        public Dictionary<int , List<int>> receivedAwards;

        /// 节点领域
        [SerializeField]
        private List<WorldNodeModel> _nodes=null;

        public List<WorldNodeModel> nodes {
            get {
                return _nodes;
            }
        }

        /// 领地动态集合
        [SerializeField]
        private List<NewsDetail> _newsList=null;

        public List<NewsDetail> newsList {
            get {
                return _newsList;
            }
        }

        /// 战斗结束后奖励
        [SerializeField]
        private BattleAwardDetail _battleAward=null;

        /// 战斗奖励
        public BattleAwardDetail battleAward {
            get {
                return _battleAward;
            }
        }

        /// 战斗次数
        public int battleCount=0;

        /// 闯关胜利
        public int pveWinCount=0;

        /// PVP战胜次数
        public int pvpWinCount=0;

        /// 闯关失败
        public int pveFailedCount=0;

        /// PVP次数
        public int pvpFailedCount=0;

        /// 总胜利次数
        public int winCount{
            get{
                return pveWinCount+pvpWinCount;
            }
        }

        /// 总战败次数
        public int failedCount{
            get{
                return pvpFailedCount+pveFailedCount;
            }
        }

        /// 获得金币
        public int collect=0;

        /// 最后占用玩家
        public long lastOccupant=0;

        /// 战斗总积分
        public int totalScore = 0;

        /// 是否拓扑方向
        public bool leftDirection = false;

        /// 最后被玩家攻占的节点
        public long lastAttackNode=0;

        /// 失去领地数量
        public int lostNodeCount=0;

        /// 损失资源数
        public int lostGCoin=0;

        /// 反制
        public bool strikeBack=false;

        /// 下一地块
        private bool _autoNextNode=false;

        /// <summary>
        /// 进入设置自动跳转下一下节点
        /// </summary>
        public bool autoNextNode {
            get {
                // Same read-once pattern. The flag is set only by SetAutoNext and cleared by
                // CloseAutoNext or by reading it.
                bool temp = _autoNextNode;
                _autoNextNode = false;
                return temp;
            }
        }

        ///占领岛屿
        public long conquerIsland = 0;

        public TerritoryModel ()
        {
            _nodes=new List<WorldNodeModel>();
            _newsList=new List<NewsDetail>();
            // receivedAwards maps a grade to the star values already claimed, and HasReceivedAward
            // reads it.
            receivedAwards=new Dictionary<int , List<int>>();
        }

        /// <summary>
        /// 设置自动下一关标志
        /// </summary>
        public void SetAutoNext(){
            _autoNextNode = true;
        }

        /// <summary>
        /// 清除自动下一关标识
        /// </summary>
        public void CloseAutoNext(){
            _autoNextNode=false;
        }

        /// <summary>
        /// 战斗奖励
        /// </summary>
        public void SetAward(BattleAwardDetail model , bool hitBack){
            // The previous award is disposed before it is replaced, so callers must not keep using
            // it.
            if(_battleAward!=null){
                _battleAward.Dispose();
                _battleAward=null;
            }
            _battleAward = model;
            strikeBack = hitBack;
        }

        /// <summary>
        /// Does nothing when no award is set, and strikeBack is not reset.
        /// </summary>
        public void ClearAward(){
            if (_battleAward != null) {
                _battleAward.Dispose ();
                _battleAward = null;
            }
        }

        #region implemented abstract members of ZDataBase
           
        /// <summary>
        /// Disposes and clears the nodes and clears the news, leaving the battle award and
        /// receivedAwards as they are.
        /// </summary>
        public override void Dispose ()
        {
            for (int i=0; i<_nodes.Count; i++) {
                _nodes[i].Dispose();
            }
            _nodes.Clear();
            _newsList.Clear ();
        }

        #endregion

        /// <summary>
        /// 星星总数
        /// </summary>
        public int GetTotalStar(int grade)
        {
            int star = 0;
            // Sums the actual stars of nodes at this grade, which can be compared with GetMaxStar.
            // Example: 7 of 12.
            for (int i=0; i<_nodes.Count; i++) {
                if (_nodes [i].grade == grade)
                    star+=_nodes[i].star;
            }
            return star;
        }

        /// <summary>
        /// 最大的星星总数
        /// </summary>
        public int GetMaxStar(int grade)
        {
            // Counts three stars per node at this grade. Example: 4 nodes at grade 2 gives 12.
            int star = 0;
            for (int i=0; i<_nodes.Count; i++) {
                if (_nodes [i].grade == grade)
                    star+=3;
            }
            return star;
        }


        /// <summary>
        /// 已领取奖励
        /// </summary>
        public bool HasReceivedAward(int grade,int star)
        {
            // A grade with no entry counts as nothing received.
            if (receivedAwards.ContainsKey (grade)) {
                List<int> stars=receivedAwards[grade];
                return stars.Contains(star);
            }
            else return false;
        }

        /// <summary>
        /// 阅读所有新消息
        /// </summary>
        public void ReadAllNews()
        {
            for (int i=0; i<_newsList.Count; i++) {
                _newsList[i].isHistory = true;
            }
        }

        /// <summary>
        /// 阅读新消息
        /// </summary>
        public void ReadNews(string uid)
        {
            // Marks only the first item with this uid.
            for (int i=0; i<_newsList.Count; i++) {
                if(_newsList[i].uid==uid){
                    _newsList[i].isHistory=true;
                    return;
                }
            }
        }

        /// <summary>
        /// 添加新闻
        /// </summary>
        public void AddNews(NewsDetail info)
        {
            // No duplicate check, so the same uid can appear twice, and ReadNews then marks only
            // the first.
            _newsList.Add (info);
        }

        /// <summary>
        /// 新消息
        /// </summary>
        /// <returns><c>true</c> if this instance has recent news; otherwise, <c>false</c>.</returns>
        public bool HasRecentNews()
        {
            int num = 0;
            for (int i=0; i<_newsList.Count; i++) {
                if (!_newsList[i].isHistory)
                    num++;
            }
            // True when any news item still has isHistory false.
            return (num > 0) ? true : false;
        }

       public NewsDetail GetNewsInfo(string nuid)
        {
            for (int i=0; i<_newsList.Count; i++) {
                if(_newsList[i].uid==nuid)return _newsList[i];
            }
            // A missing uid yields a freshly constructed NewsDetail rather than null.
            return new NewsDetail();
        }

        /// <summary>
        /// 解锁节点
        /// </summary>
        public void UpdateNodesState()
        {
            // Among unwon Freedom nodes, only the lowest ID ends up unlocked. The first one seen
            // is unlocked, a later one with a smaller ID takes over and relocks it, and larger
            // ones are locked. Example: IDs 5, 3, 7 in that order leave 3 unlocked and 5 and 7
            // locked.
            WorldNodeModel temp = null;
            for (int i=0; i<_nodes.Count; i++) {
                WorldNodeModel node = _nodes[i];
                if (node.type == WorldNodeType.Freedom && !node.pveWin) {
                    if(temp==null){
                        temp=node;
                        temp.isLock=false;
                    }else{
                        if(node.ID<temp.ID){
                            temp.isLock=true;
                            temp=node;
                            temp.isLock=false;
                        }else node.isLock=true;
                    }
                } else {
                    // Every other node is unlocked, including won Freedom nodes, except FB nodes,
                    // whose lock is left to UpdateNodesState(bool).
                    if(node.type!=WorldNodeType.FB)node.isLock=false;
                }
            }
         }

        /// <summary>
        /// 解锁副本
        /// </summary>
        public void UpdateNodesState(bool fb){
            for (int i=0; i<_nodes.Count; i++) {
                WorldNodeModel node = _nodes[i];
                if (node.type == WorldNodeType.FB ) {
                    // FB nodes are unlocked when fb is true and locked when it is false, and other
                    // nodes are untouched.
                    node.isLock=!fb;
                }
            }
        }

        /// <summary>
        /// 获取下一个可挑战的节点
        /// </summary>
        public long GetNextNode()
        {
            //1.是否可挑战关卡
            for (int i=0; i<_nodes.Count; i++) {
                WorldNodeModel node = _nodes[i];
                // The first pass follows list order, not ID, and relies on the locks set by
                // UpdateNodesState.
                if (node.type == WorldNodeType.Freedom && !node.pveWin && !node.isLock) {
                    return node.ID;
                }
            }
            //2、如果挑战完，返回未占领节点
            long id=0;
            for (int i=0; i<_nodes.Count; i++) {
                WorldNodeModel node = _nodes[i];
                if (node.type == WorldNodeType.Freedom && !node.isOwn) {
                    // The second pass takes the smallest ID among unowned Freedom nodes, using 0
                    // to mean none found yet, and returns 0 when none exist.
                    if(id==0)id=node.ID;
                    if(node.ID<id)id=node.ID;
                }
            }
            return id;
        }

        /// <summary>
        /// 收益
        /// </summary>
        public float ResourceHarvest(AttributeType type)
        {
            float num = 0;
            for (int i=0; i<_nodes.Count; i++) {
                // Sums the harvest of owned nodes that carry this attribute type.
                if(_nodes[i].isOwn && _nodes[i].HasAttribute(type))
                    num+=_nodes[i].harvest;
            }
            return num;
        }

        /// <summary>
        /// 添加节点
        /// </summary>
        public void AddNode(WorldNodeModel model)
        {
            // Null is ignored, and unlike UpdateNode there is no check for a duplicate ID.
            if (model == null) return;
            _nodes.Add (model);
        }

        /// <summary>
        /// 刷新节点
        /// </summary>
        public void UpdateNode(WorldNodeModel model)
        {
            if (model == null) return;
            WorldNodeModel node=GetNode (model.ID);
            if (node == null) {
                _nodes.Add(model);
            } else {
                // For a known ID, only lost, isOwn, pveWin, star and occupant are refreshed, and
                // the stored node's other fields stay. An unknown ID is appended as it is.
                node.lost=model.lost;
                node.isOwn=model.isOwn;
                node.pveWin=model.pveWin;
                node.star=model.star;
                node.UpdateOccupant(model.occupant);
            }
        }

        /// <summary>
        /// 是否拥有指定节点
        /// </summary>
        public bool HasNode(long id)
        {
            for (int i=0; i<_nodes.Count; i++) {
                if(_nodes[i].ID==id)return true;
            }
            return false;
        }

        /// <summary>
        /// 通过闯关
        /// </summary>
        public bool IsPVEWinNode(long id)
        {
            for (int i=0; i<_nodes.Count; i++) {
                if(_nodes[i].ID==id && _nodes[i].pveWin)return true;
            }
            return false;
        }

        /// <summary>
        /// 种族附加属性
        /// </summary>
        public float GetAddAttribute(ActorRaceType race , AttributeType type){
            float num=0;
            for (int i=0; i<_nodes.Count; i++) {
                WorldNodeModel node=_nodes[i];
                ActorRaceType r = node.GetBufferRace ();
                // An owned node counts only when its buffer race matches and its affect has the
                // attribute.
                if (node.isOwn && race == r && node.affect.HasAttribute (type)) {
                    num+=node.affect.GetBasic(type);
                }
            }
            return num;
        }

        /// <summary>
        /// 附加属性
        /// </summary>
        public int GetAddAttribute(AttributeType type){
            float num=0;
            for (int i=0; i<_nodes.Count; i++) {
                WorldNodeModel node=_nodes[i];
                if (node.isOwn && node.affect.HasAttribute (type)) {
                    num+=node.affect.GetBasic(type);
                }
            }
            // The float total is rounded to the nearest int. Example: 2.4 + 1.3 = 3.7 gives 4.
            return  Mathf.RoundToInt(num);
        }

        /// <summary>
        /// 指定节点被攻占
        /// </summary>
        public bool IsSeizedBySelf(long id)
        {
            for (int i=0; i<_nodes.Count; i++) {
                if(_nodes[i].ID==id){
                    // Returns the ownership of the first node with this ID, and false for an
                    // unknown ID.
                    return _nodes[i].isOwn;
                }
            }
            return false;
        }

        /// <summary>
        /// 是否拥有节点
        /// </summary>
        public bool HasNode(int row,int col)
        {
            for (int i=0; i<_nodes.Count; i++) {
                if(_nodes[i].slot.row==row && _nodes[i].slot.column==col)return true;
            }
            return false;
        }

        /// <summary>
        /// 是否拥有节点
        /// </summary>
        public bool HasNode(SlotInfo slot)
        {
            // Matches on the row and column fields directly, not on SlotInfo equality.
            for (int i=0; i<_nodes.Count; i++) {
                if(_nodes[i].slot.row==slot.row && _nodes[i].slot.column==slot.column)return true;
            }
            return false;
        }

        /// <summary>
        /// 占领中岛屿
        /// </summary>
        /// <returns>The conquer node.</returns>
        public WorldNodeModel GetConquerNode()
        {
            // A conquerIsland value below 1 returns null without scanning.
            if (conquerIsland < 1) return null;
            for (int i=0; i<_nodes.Count; i++) {
                if (_nodes [i].ID == conquerIsland)
                    return _nodes [i];
            }
            return null;
        }

        /// <summary>
        /// 获取节点
        /// </summary>
        public WorldNodeModel GetNode(WorldNodeType type)
        {
            for (int i=0; i<_nodes.Count; i++) {
                // Returns the first node of the type in list order.
                if(_nodes[i].type==type)return _nodes[i];
            }
            return null;
        }

        /// <summary>
        /// 副本成功数
        /// </summary>
        public int GetPVENodeCount()
        {
            // Counts Freedom nodes with pveWin, regardless of their lock or ownership.
            int num=0;
            for (int i=0; i<_nodes.Count; i++) {
                if(_nodes[i].type==WorldNodeType.Freedom && _nodes[i].pveWin)num++;
            }
            return num;
        }

        /// <summary>
        /// 已占领节点数
        /// </summary>
        public int GetOwnNodesCount()
        {
            int num=0;
            // Counts owned nodes of any type.
            for (int i=0; i<_nodes.Count; i++) {
                if(_nodes[i].isOwn)num++;
            }
            return num;
        }

        /// <summary>
        /// 获取节点
        /// </summary>
        public WorldNodeModel GetNode(long id)
        { 
            for (int i=0; i<_nodes.Count; i++) {
                // Returns the first match by ID, which UpdateNode uses to choose between appending
                // and refreshing.
                if(_nodes[i].ID==id)return _nodes[i];
            }
            return null;
        }

        /// <summary>
        /// 获取节点
        /// </summary>
        public WorldNodeModel GetNode(int row,int col)
        { 
            for (int i=0; i<_nodes.Count; i++) {
                if(_nodes[i].slot.row==row && _nodes[i].slot.column==col)return _nodes[i];
            }
            return null;
        }

        /// <summary>
        /// 四周为空地
        /// </summary>
        public bool IsEmptyAround(int row,int col)
        {
            // Checks only the four diagonal cells (row±1, col±1), not the orthogonal neighbours or
            // the cell itself. Matching uses List.Contains, so it depends on SlotInfo's Equals.
            List<SlotInfo> list = new List<SlotInfo> ();
            list.Add (new SlotInfo (row + 1, col + 1));
            list.Add (new SlotInfo (row + 1, col - 1));
            list.Add (new SlotInfo (row - 1, col + 1));
            list.Add (new SlotInfo (row - 1, col - 1));
            for (int i=0; i<_nodes.Count; i++) {
                if(list.Contains(_nodes[i].slot))return false;
            }
            return true;
        }

        /// <summary>
        /// 四周为空地
        /// </summary>
        public bool IsEmptyAround(SlotInfo slot)
        {
            return IsEmptyAround (slot.row, slot.column);
        }

        /// <summary>
        /// 移除指定位置节点
        /// </summary>
        public bool RemoveNode(int row , int col)
        {
            for (int i=0; i<_nodes.Count; i++) {
                if(_nodes[i].slot.row==row && _nodes[i].slot.column==col){
                    // Unlike RemoveNode(long), this overload does not dispose the removed node.
                    _nodes.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 移除指定位置节点
        /// </summary>
        public bool RemoveNode(long id)
        {
            for (int i=0; i<_nodes.Count; i++) {
                if(_nodes[i].ID==id){
                    // The node is disposed before removal, so it must not be used afterward.
                    _nodes[i].Dispose();
                    _nodes.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 移除指定位置节点
        /// </summary>
        public void RemoveNode(SlotInfo slot)
        {
            // Delegates to the row and column overload, so the node is not disposed and the bool
            // result is discarded.
            RemoveNode (slot.row, slot.column);
        }
    }
}
