/*
 * Describes one corps member: the leader's and children's attack, counts of members and fighters,
 * and three attribute sets for own offer, children's offer and totals. Derived values such as
 * attack, GetAttack and GetMoney compute results from these fields on each call. Equality matches
 * a member by UID or ID, and a string or long compares directly against them.
 */
using System;
using ZStart.Core.Enum;
using ZStart.Core.Model;
using UnityEngine;

namespace SelneRo.IO.Model
{
    //军团队员
    [Serializable]
    public class CorpsMemberModel : ZStart.Core.ZDataBase
    {
        public ActorRaceType race = ActorRaceType.MONSTER;
        public string leaderName = "";            //领导者名称
        public int sex = 0;                     //性别
        public int leaderAttack = 0;                 //领导者攻击力
        public int childAttack = 0;              //子成员攻击力
        public int member = 0;                  //成员数量
        public int fighters = 0;                //参战人数
        public int maxSlots = 0;                //最大入队人数  
        public int lead = 0;                    //带兵数

        /// <summary>
        /// 统帅
        /// </summary>
        public int command = 0;                 //统帅

        /// <summary>
        /// 军团统帅等级
        /// </summary>
        public int upGrade = 0;

        public int grade = 0;                   //军团等级
        public int evolveGrade = 1;            //军团统领评分
        public bool isFight = false;            //是否参战
        public int slotIndex = 0;               //阵列名称

        /// <summary>
        /// Scales leaderAttack up by 0.5% per fighter, multiplies the result by 0.004, floors it,
        /// and then adds lead. Example: leaderAttack 1000 with 20 fighters gives 1100 × 0.004 =
        /// 4.4, which floors to 4, plus lead.
        /// </summary>
        public int attack
        {
            get { return Mathf.FloorToInt((leaderAttack + leaderAttack * 0.005f * fighters) * 0.004f) + lead; }
        }

        public AttributeModel selfOffer = null;
        public AttributeModel sonOffer = null;
        public AttributeModel attribute = null;

        /// <summary>
        /// A negative ID marks a robot member.
        /// </summary>
        public bool isRobot
        {
            get
            {
                if (ID < 0)
                    return true;
                return false;
            }
        }

        public int totalAttack
        {
            get
            {
                return leaderAttack + childAttack;
            }
        }

        public CorpsMemberModel()
        {
            selfOffer = new AttributeModel();
            sonOffer = new AttributeModel();
            attribute = new AttributeModel();
        }

        public override void Dispose()
        {
            selfOffer.Dispose();
            sonOffer.Dispose();
            attribute.Dispose();
        }

        /// <summary>
        /// A string is compared with UID and a long with ID. Another member counts as equal when
        /// either its UID or its ID matches. Any other type is never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (obj is string)
            {
                if ((string)obj == this.UID)
                    return true;
                return false;
            }
            if (obj is long)
            {
                if ((long)obj == this.ID)
                    return true;
                return false;
            }
            if (obj is CorpsMemberModel)
            {
                CorpsMemberModel model = (CorpsMemberModel)obj;
                if (model.UID == this.UID || model.ID == this.ID)
                    return true;
                return false;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return (int)ID;
        }

        /// <summary>
        /// Same formula as the attack property, with the caller's value in place of lead.
        /// </summary>
        public int GetAttack(int add)
        {
            return Mathf.FloorToInt((leaderAttack + leaderAttack * 0.005f * fighters) * 0.004f)+ add;
        }

        /// <summary>
        /// Floors the own MONEY share and rounds the children's share up, then scales the sum by
        /// 0.01. Example: own 250 × 0.5 = 125 and children's 33 × 0.1 = 3.3, which rounds up to 4.
        /// The total of 129 gives 1.29.
        /// </summary>
        public float GetMoney(float percent, float sonPercent)
        {
            int money = Mathf.FloorToInt(selfOffer.GetBasic(AttributeType.MONEY) * percent) + Mathf.CeilToInt(sonOffer.GetBasic(AttributeType.MONEY) * sonPercent);
            return money * 0.01f;
        }
    }
}
