using System;
using UnityEngine;
using UnityEngine.UI;
namespace SelneRo.IO.Model
{
    /// <summary>
    /// 基础数量单位
    /// </summary>
    public struct DataSimpleInfo
    {
        /// <summary>
        /// 数量
        /// </summary>
        public int number;
        /// <summary>
        /// 概率
        /// </summary>
        public float rate;
    }
    /// <summary>
    /// 位置信息
    /// </summary>
    [System.Serializable]
    public struct PositionInfo
    {
        /// <summary>
        /// 玩家标识
        /// </summary>
        public string user;
        /// <summary>
        /// 位置
        /// </summary>
        public int slot;
    }
    /// <summary>
    /// 分享信息
    /// </summary>
    public struct ShareInfo
    {
        /// <summary>
        /// 人物标识
        /// </summary>
        public string role;
        /// <summary>
        /// 分享ID
        /// </summary>
        public long share;
    }
    /// <summary>
    /// 英雄突击事件信息
    /// </summary>
    public struct StrongEventInfo
    {
        /// <summary>
        /// 英雄标识
        /// </summary>
        public long id;
        /// <summary>
        /// 玩家标识
        /// </summary>
        public string user;
        /// <summary>
        /// 副本等级
        /// </summary>
        public int grade;
        /// <summary>
        /// 消耗体力
        /// </summary>
        public int cost;

    }
}
