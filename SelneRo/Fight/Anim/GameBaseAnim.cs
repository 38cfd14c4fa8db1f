using System.Collections;
using UnityEngine;
using ZStart.Core;
using SelneRo.Fight.Enum;

namespace SelneRo.Fight.Anim
{
    /// <summary>
    /// An actor's look: plays the Idle, Attack and Hurt states of its animator, shows, hides and
    /// fades its renderers, and keeps the sort order that its effects are drawn at.
    /// </summary>
    public class GameBaseAnim : ZBehaviourBase
    {
        private const string IDLE = "Idle";
        private const string ATTACK = "Attack";
        private const string HURT = "Hurt";

        public Animator animator;

        /// <summary>
        /// 渲染层次
        /// </summary>
        public int sortOrder = 0;

        protected override void Awake()
        {
            if (animator == null)
                animator = GetComponentInChildren<Animator>();
        }

        private void Play(string state)
        {
            if (animator != null)
                animator.Play(state, 0);
        }

        public void Idle()
        {
            Play(IDLE);
        }

        public void Attack()
        {
            Play(ATTACK);
        }

        public void Hurt()
        {
            Play(HURT);
        }

        /// <summary>
        /// Whether the animator is in the asked state now; the animator returns to Idle by itself
        /// when an attack or hurt clip ends.
        /// </summary>
        public bool IsAnimState(ActorAnimatorEnum state)
        {
            if (animator == null)
                return false;
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
            if (state == ActorAnimatorEnum.IsIdle)
                return info.IsName(IDLE);
            return false;
        }

        /// <summary>
        /// 设置渲染状态
        /// </summary>
        public void Rendering(bool enable)
        {
            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].enabled = enable;
            }
        }

        /// <summary>
        /// 渐隐渐现: fades the renderers in (show) or out over time seconds.
        /// </summary>
        public void Gradients(float time, bool show)
        {
            StopAllCoroutines();
            StartCoroutine(GradientInspector(time, show));
        }

        private IEnumerator GradientInspector(float time, bool show)
        {
            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            float counter = 0f;
            while (counter < time)
            {
                counter += Time.deltaTime;
                float amount = Mathf.Clamp01(counter / time);
                SetAlpha(renderers, show ? amount : 1f - amount);
                yield return null;
            }
            SetAlpha(renderers, show ? 1f : 0f);
        }

        private void SetAlpha(Renderer[] renderers, float alpha)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                Color color = renderers[i].material.color;
                color.a = alpha;
                renderers[i].material.color = color;
            }
        }
    }
}
