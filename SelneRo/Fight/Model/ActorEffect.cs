/*
 * Serializable value types passed around during a fight. They cover a state-and-amount pair for
 * one actor change, the settle record of one attack with a tip entry per target, a launch point
 * that copies a transform onto a sort tool, and a group of attackers around one target. Because
 * these are structs, assigning a field (as AddInfo does when it creates tipInfos) changes only the
 * copy the call is made on. Changes made to a shared list, such as adding or removing entries, are
 * seen by every copy that holds that list.
 */
using UnityEngine;
using System;
using SelneRo.Fight.Enum;

namespace SelneRo.Fight.Model
{
    #region 角色动作效果信息
    /// <summary>
    /// 角色动作效果信息 包括血量，状态
    /// </summary>
    [Serializable]
    public struct ActionEffectInfo
    {
        public FSMStateType state;//目标动作
        public int offset;//动作种类   加血/减血？
        /// <summary>
        /// Produces text such as "state = Idle;value = -30.".
        /// </summary>
        public override string ToString()
        {
            return "state = "+ state+";value = "+ offset+".";
        }
    }    
    #region 攻击
    [Serializable]
    public struct AttackSettleInfo
    {
        /// <summary>
        /// 攻击发起者UID
        /// </summary>
        public string uid;
        public FightActorModel attacker;
        public ZStart.Core.Model.SkillAttributeModel skill;
        public System.Collections.Generic.List<AttackTipInfo> tipInfos;
        public RoleAction[] targets;

        public Sprite headSp;
        public Sprite skillSp;
        public string tip;
        public int critNumber;
        public int killNumber;
        public int chestNumber;
        public int round;
        public TeamType team;
        /// <summary>
        /// Creates the list on the first add. On a copy of the struct whose list is still null, the
        /// new list stays with that copy.
        /// </summary>
        public void AddInfo(AttackTipInfo info)
        {
            if (tipInfos == null)
                tipInfos = new System.Collections.Generic.List<AttackTipInfo>();
            tipInfos.Add(info);
        }
        /// <summary>
        /// Matches entries by target uid. A missing list and a missing uid both return
        /// default(AttackTipInfo), so a caller reading offset gets 0 for a target that was not hit.
        /// </summary>
        public AttackTipInfo GetTipInfo(string uid)
        {
            if (tipInfos == null)
                return default(AttackTipInfo);

            for (int i = 0; i < tipInfos.Count; i++)
            {
                if (tipInfos[i].uid == uid)
                    return tipInfos[i];
            }

            return default(AttackTipInfo);
        }
    }
    #endregion
    #region 发射点
    [Serializable]
    public struct AttackPointInfo
    {
        public Transform point;
        public SelneRo.Fight.Common.AttackSortTool tool;
        /// <summary>
        /// Every read copies point's world position, its local scale and its rotation (rebuilt from
        /// Euler angles) onto tool's transform, then returns tool. Both point and tool must be set
        /// before reading.
        /// </summary>
        public SelneRo.Fight.Common.AttackSortTool parent
        {
            get
            {
                tool.mTransform.position = new Vector3(point.position.x, point.position.y, point.position.z);
                tool.mTransform.localScale = new Vector3(point.localScale.x, point.localScale.y, point.localScale.z);
                tool.mTransform.rotation = Quaternion.Euler(new Vector3(point.eulerAngles.x, point.eulerAngles.y, point.eulerAngles.z));
                return tool;
            }
        }
    }
    #endregion
    #region 联盟包围道具
    /// <summary>
    /// 联盟信息
    /// </summary>
    [Serializable]
    public struct GankInfo
    {
        public TeamType weilTeam;//归属阵营
        public ZStart.Core.Enum.NatureElementType elementType;//元素类型
        public RoleAction target;//目标
        public System.Collections.Generic.List<RoleAction> attackers;//联盟联盟
        /// <summary>
        /// 移除联盟角色
        /// </summary>
        /// <returns>返回剩余联盟角色数量</returns>
        public int RemoveAttacker(RoleAction role)
        {
            if (attackers == null || attackers.Count == 0)
                return 0;
            for (int i = 0; i < attackers.Count; i++)
            {
                if (attackers[i].fighter.UID == role.fighter.UID)
                {
                    attackers.RemoveAt(i);
                    break;
                }
            }
            return attackers.Count;
        }
        /// <summary>
        /// Matches on fighter UID. A null or empty list gives false.
        /// </summary>
        public bool HasAttacker(RoleAction role)
        {
            if (attackers == null || attackers.Count == 0)
                return false;
            for (int i = 0; i < attackers.Count; i++)
            {
                if (attackers[i].fighter.UID == role.fighter.UID)
                {
                    return true;
                }
            }
            return false;
        }
    }
    #endregion
    #endregion
}
