/*
 * Serializable player stats: plain counters plus an attribute model, a per-race attack table and a
 * node list. All three containers are created in the constructor, so callers can add to them
 * straight away.
 */
using System;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using System.Collections.Generic;

namespace SelneRo.IO.Model
{
     /// 玩家信息
    [Serializable]
    public class PlayerModel :ZDataBase
    {
        /// 是否已进入主城
        public bool isGame=false;

        /// vip
        public int vip=0;

        /// 等级
        public int grade=0;

        /// 成员数
        public int members=0;

        /// 出战玩家数
        public int fighters=0;

        /// 点将次数
        public int nodeNumber=0;

        /// 胜利总数
        public int win=0;

        /// 消除星星
        public int star=0;

        /// 分数
        public int score=0;

        /// 攻击力
        public int attack=0;

        /// 子弹攻击力
        public int childAttack=0;

        /// 队伍被动攻击
        public Dictionary<ActorRaceType, float> raceAttacks;

        /// 属性
        public AttributeModel attributes;

        /// 点将列表
        public List<int> nodes;
        
        public PlayerModel ()
        {
            attributes = new AttributeModel ();
            raceAttacks = new Dictionary<ActorRaceType, float>();
            nodes = new List<int>();
        }

        /// <summary>
        /// 添加点将列表
        /// </summary>
        public void AddNode(int node){
            // Duplicates are kept, since nodes is a plain list.
            nodes.Add (node);
        }

        /// <summary>
        /// 添加属性值
        /// </summary>
        public void AddAttribute(AttributeType type ,float val){
            // Delegates to AttributeModel.AddInfo, which decides how repeated types combine.
            attributes.AddInfo (type, val);
        }

        /// <summary>
        /// 附加种族攻击力
        /// </summary>
        public void AddRaceAttack(ActorRaceType race , float val){
            // Overwrites any existing value for the race rather than adding to it. Example: 0.2
            // then 0.3 leaves 0.3.
            if(raceAttacks.ContainsKey(race))raceAttacks[race]= val;
            else raceAttacks.Add (race, val);
        }

        /// <summary>
        /// 种族攻击值
        /// </summary>
        public float GetRaceAttack(ActorRaceType race){
            // A race that was never set returns 0.
            if(raceAttacks.ContainsKey(race))return raceAttacks[race];
            else return 0;
        }
    }
}
