/*
 * Holds the world nodes of one map block, plus the asset paths for the block, its background and
 * its tile images. Nodes are kept in one list in insertion order. Lookups by ID, type or row and
 * column scan the list and return the first match. Removals take out the first match without
 * disposing it. The resource and attribute totals add up values only from nodes flagged as owned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SelneRo.IO.Enum;
using ZStart.Core.Enum;
using ZStart.Core;

namespace SelneRo.IO.Model
{
    [Serializable]
    public class WorldBlockModel : ZDataBase
    {
        /// <summary>
        /// 前置建筑
        /// </summary>
        public int preBuild = 0;
        /// <summary>
        /// 等级
        /// </summary>
        public int grade = -1;
        /// <summary>
        /// 资源路径
        /// </summary>
        public string blockAsset = "";
        /// <summary>
        /// 背景路径
        /// </summary>
        public string bgAsset = "";

        /// <summary>
        /// 世界图片信息-左侧
        /// </summary>
        public string tileLeft = "";
        /// <summary>
        /// 世界图片信息-右侧
        /// </summary>
        public string tileRight = "";
        /// <summary>
        /// 世界图片信息-空白
        /// </summary>
        public string tileEmpty = "";
        /// <summary>
        /// 世界图片信息-顶部
        /// </summary>
        public string tileTop = "";
        /// <summary>
        /// 世界图片信息-顶部和右侧
        /// </summary>
        public string tileBoth = "";
        /// <summary>
        /// 世界范围内的节点
        /// </summary>
        public List<WorldNodeModel> nodes
        {
            get { return this._nodes; }
        }
        /// <summary>
        /// Serialized privately and exposed through the nodes property, which returns this same
        /// live list rather than a copy.
        /// </summary>
        [SerializeField]
        List<WorldNodeModel> _nodes = null;
        /// <summary>
        /// 初始化
        /// </summary>
        public WorldBlockModel()
        {
            // Created here so every method can scan the list without a null check.
            this._nodes = new List<WorldNodeModel>();
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public override void Dispose()
        {
            // Each node releases its own attribute models before the list is emptied.
            for (int i = 0; i < this._nodes.Count; i++)
            {
                this._nodes[i].Dispose();
            }
            this._nodes.Clear();
        }
        /// <summary>
        /// 获取下一个未占领的坐标
        /// </summary>
        /// <returns>未占领的坐标</returns>
        public long GetNextNode()
        {
            // Scans in list order and returns the ID of the first node not owned. It returns 0
            // when every node is owned or the list is empty.
            for (int i = 0; i < nodes.Count; i++)
            {
                if (!nodes[i].isOwn)
                    return nodes[i].ID;
            }
            return 0;
        }
        /// <summary>
        /// 获取资源收益
        /// </summary>
        /// <param name="type">资源类型</param>
        /// <returns>收益</returns>
        public float ResourceHarvest(AttributeType type)
        {
            // Adds the harvest of each owned node whose affect list contains the type. Unowned
            // nodes and owned nodes lacking the type add nothing.
            float result = 0;
            for (int i = 0; i < this._nodes.Count; i++)
            {
                if (this._nodes[i].isOwn && this._nodes[i].HasAttribute(type))
                    result += this._nodes[i].harvest;
            }
            return result;
        }
        /// <summary>
        /// 添加节点
        /// </summary>
        /// <param name="model">添加的节点信息</param>
        public void AddNode(WorldNodeModel model)
        {
            // Null is ignored and duplicates are not rejected, so callers can check HasNode first
            // to keep IDs or coordinates unique.
            if (model == null)
                return;
            this._nodes.Add(model);
        }
        /// <summary>
        /// 判断是否已经存在
        /// </summary>
        /// <param name="id">节点ID</param>
        /// <returns>true is exists</returns>
        public bool HasNode(long id)
        {
            for (int i = 0; i < this._nodes.Count; i++)
            {
                if (this._nodes[i].ID == id)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// 判断是否已经存在
        /// </summary>
        /// <param name="row">行</param>
        /// <param name="col">列</param>
        /// <returns>true is exists</returns>
        public bool HasNode(int row, int col)
        {
            // A match needs both the row and the column to be equal.
            for (int i = 0; i < this._nodes.Count; i++)
            {
                if (this._nodes[i].slot.row == row && this._nodes[i].slot.column == col)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// 判断是否已经存在
        /// </summary>
        /// <param name="slot">坐标</param>
        /// <returns>true is exists</returns>
        public bool HasNode(SlotInfo slot)
        {
            for (int i = 0; i < this._nodes.Count; i++)
            {
                if (this._nodes[i].slot.row == slot.row && this._nodes[i].slot.column == slot.column)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// 获取节点
        /// </summary>
        /// <param name="id">节点ID</param>
        /// <returns>节点信息</returns>
        public WorldNodeModel GetConquerNode(long id)
        {
            // Same search as GetNode(long): the first node with the ID, or null.
            for (int i = 0; i < this._nodes.Count; i++)
            {
                if (this._nodes[i].ID == id)
                    return this._nodes[i];
            }
            return null;
        }
        /// <summary>
        /// 获取节点
        /// </summary>
        /// <param name="type">节点类型</param>
        /// <returns>节点信息</returns>
        public WorldNodeModel GetNode(WorldNodeType type)
        {
            // Returns only the first node of the type in list order. GetNodes returns all of them.
            for (int i = 0; i < this._nodes.Count; i++)
            {
                if (this._nodes[i].type == type)
                    return this._nodes[i];
            }
            return null;
        }
        /// <summary>
        /// 获取所有节点
        /// </summary>
        /// <param name="type">节点类型</param>
        /// <returns>节点信息</returns>
        public List<WorldNodeModel> GetNodes(WorldNodeType type)
        {
            // Always returns a new list, which is empty when no node has the type.
            List<WorldNodeModel> result = new List<WorldNodeModel>();
            for (int i = 0; i < this._nodes.Count; i++)
            {
                if (this._nodes[i].type == type)
                    result.Add(this._nodes[i]);
            }
            return result;
        }
        /// <summary>
        /// 获取节点
        /// </summary>
        /// <param name="id">节点ID</param>
        /// <returns>节点信息</returns>
        public WorldNodeModel GetNode(long id)
        {
            for (int i = 0; i < this._nodes.Count; i++)
            {
                if (this._nodes[i].ID == id)
                    return this._nodes[i];
            }
            return null;
        }
        /// <summary>
        /// 获取节点
        /// </summary>
        /// <param name="row">行</param>
        /// <param name="col">列</param>
        /// <returns>节点信息</returns>
        public WorldNodeModel GetNode(int row, int col)
        {
            // First node whose slot has both the row and the column, or null.
            for (int i = 0; i < this._nodes.Count; i++)
            {
                if (this._nodes[i].slot.row == row && this._nodes[i].slot.column == col)
                    return this._nodes[i];
            }
            return null;
        }

        /// <summary>
        /// 移除节点
        /// </summary>
        /// <param name="row">行</param>
        /// <param name="col">列</param>
        /// <returns>布尔值</returns>
        public bool RemoveNode(int row, int col)
        {
            // Removes only the first node at those coordinates and does not dispose it, so the
            // caller still owns the removed node.
            for (int i = 0; i < this._nodes.Count; i++)
            {
                if (this._nodes[i].slot.row == row && this._nodes[i].slot.column == col)
                {
                    this._nodes.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 移除节点
        /// </summary>
        /// <param name="id">节点ID</param>
        /// <returns>布尔值</returns>
        public bool RemoveNode(long id)
        {
            for (int i = 0; i < this._nodes.Count; i++)
            {
                if (this._nodes[i].ID == id)
                {
                    this._nodes.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 移除节点
        /// </summary>
        /// <param name="slot">坐标</param>
        public void RemoveNode(SlotInfo slot)
        {
            // The boolean result of the coordinate overload is discarded.
            this.RemoveNode(slot.row, slot.column);
        }
        /// <summary>
        /// 获取属性加成
        /// </summary>
        /// <param name="race">种族</param>
        /// <param name="type">属性</param>
        /// <returns></returns>
        public float GetAddAttribute(ActorRaceType race, AttributeType type)
        {
            // Adds the affect value of the type from owned nodes whose race buffer equals race. A
            // node without a race buffer entry counts as Human. For example, two owned Human nodes
            // giving 5 and 3 return 8.
            float result = 0;
            for (int i = 0; i < this.nodes.Count; i++)
            {
                WorldNodeModel node = this.nodes[i];
                ActorRaceType bufferRace = node.GetBufferRace();
                if (node.isOwn && race == bufferRace)
                {
                    if (node.affect.HasAttribute(type))
                    {
                        result += node.affect.GetBasic(type);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 获取属性加成
        /// </summary>
        /// <param name="type">属性</param>
        /// <returns></returns>
        public int GetAddAttribute(AttributeType type)
        {
            // Counts every owned node whatever its race, then rounds the float sum. For example,
            // 2.4 + 1.3 = 3.7 gives 4, and an exact half rounds to the even integer, so 2.5 gives
            // 2.
            float result = 0;
            for (int i = 0; i < this.nodes.Count; i++)
            {
                WorldNodeModel node = this.nodes[i];
                if (node.isOwn )
                {
                    if (node.affect.HasAttribute(type))
                    {
                        result += node.affect.GetBasic(type);
                    }
                }
            }
            return Mathf.RoundToInt(result);
        }
    }
}
