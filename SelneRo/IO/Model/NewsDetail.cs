using System;
using UnityEngine;
using ZStart.Core.Model;
using SelneRo.IO.Enum;

namespace SelneRo.IO.Model
{
    /// <summary>
    /// 战事详情
    /// </summary>
    [Serializable]
    public class NewsDetail
    {
        /// <summary>
        /// 历史
        /// </summary>
        public bool isHistory = false;
        /// <summary>
        /// 战事类型
        /// </summary>
        public string uid;
        /// <summary>
        /// 主角名字
        /// </summary>
        public string userName;
        /// <summary>
        /// 主角ID
        /// </summary>
        public long userID;
        /// <summary>
        /// 时间
        /// </summary>
        public string time;
        /// <summary>
        /// 节点ID
        /// </summary>
        public int nodeID;
        /// <summary>
        /// 节点等级
        /// </summary>
        public int grade;
        /// <summary>
        /// 成就
        /// </summary>
        public int honor;
        /// <summary>
        /// 目标ID
        /// </summary>
        public long targetID;
        /// <summary>
        /// 目标名称
        /// </summary>
        public string targetName;
        /// <summary>
        /// 目标是否NPC
        /// </summary>
        public bool isNPC;
        /// <summary>
        /// 发起人胜利
        /// </summary>
        public bool win;
        /// <summary>
        /// 战斗行为
        /// </summary>
        public WorldBehaviourType behaviour;
        /// <summary>
        /// 损失的精力
        /// </summary>
        public int lostHonor;
        /// <summary>
        /// 损失的资源
        /// </summary>
        public AttributeModel lostResource;
        /// <summary>
        /// 初始化
        /// </summary>
        public NewsDetail()
        {
            // Created here so callers can add lost resources without a null check.
            this.lostResource = new AttributeModel();
        }
        /// <summary>
        /// 设置头像
        /// </summary>
        /// <param name="bytes"></param>
        public void SetHead(byte[] bytes)
        {

        }
    }
}
