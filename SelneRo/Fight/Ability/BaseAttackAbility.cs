using ZStart.Core.Model;
using ZStart.Core.Util;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Model;

namespace SelneRo.Fight.Ability
{
    /// <summary>
    /// 攻击技能体: on release it plays the attack effect at the emit position and deals the ability's
    /// damage to its hit targets; the items it fires put the skill's buffers on whom they hit.
    /// </summary>
    public class BaseAttackAbility : GameBaseAbility
    {
        public override void Release()
        {
            if (_information == null)
                return;
            _information.PlayEffect(FSMStateType.Attack, _information.emitPoint, _information.emitPosition);
            _information.Release();
        }

        /// <summary>
        /// 执行状态作用: each buffer of the skill acts on the role, or on the ability's owner when
        /// it affects itself.
        /// </summary>
        /// <param name="share">true 直接执行技能本身的 buffers，false 复制技能 buffers 然后执行</param>
        public void DealBuffers(FightSkillModel model, RoleAction role, bool share)
        {
            if (model == null || role == null)
                return;
            for (int i = 0; i < model.buffers.Count; i++)
            {
                BufferAttributeModel buffer = model.buffers[i];
                if (!share)
                {
                    BufferAttributeModel copy = new BufferAttributeModel();
                    copy.Copy(buffer);
                    buffer = copy;
                }
                RoleAction target = role;
                if (buffer.affectSelf && _information != null && _information.ownActor != null)
                    target = _information.ownActor;
                target.UpdateAttribute(buffer.actAttribute);
            }
        }

        /// <summary>
        /// 执行状态作用 on every hit target of the ability.
        /// </summary>
        public void DealBuffers(bool share)
        {
            if (_information == null || ListUtil.IsNull(_information.hitTargets))
                return;
            for (int i = 0; i < _information.hitTargets.Length; i++)
            {
                DealBuffers(_information.fightSkill, _information.hitTargets[i], share);
            }
        }
    }
}
