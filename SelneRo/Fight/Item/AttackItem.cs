/*
 * Base for attack items: it carries the ability model and the message name sent to struck targets.
 */
using SelneRo.Fight.Ability;
using SelneRo.IO;
using UnityEngine;
using ZStart.Core.Model;

namespace SelneRo.Fight.Item
{
    public class AttackItem : GameItemBase
    {
        /// <summary>
        /// 通知消息
        /// </summary>
        [HideInInspector]
        protected string damageNotify = "OnDamageTrigger";

        public Model.AbilityModel information;
    }
}
