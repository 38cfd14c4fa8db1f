/*
 * Shared base for fight items: an empty Start hook for subclasses, coroutine shutdown on disable,
 * and sound playback by numeric audio id.
 */
using SelneRo.Fight.Ability;
using SelneRo.IO;
using UnityEngine;
using ZStart.Core.Manager;

namespace SelneRo.Fight.Item
{
    /// <summary>
    /// 道具基类
    /// </summary>
    public class GameItemBase : ZStart.Core.ZBehaviourBase
    {
        protected virtual void Start()
        {
        }

        protected void OnDisable()
        {
            // Ends any coroutine a subclass started, such as DropItem movement or ScopeItem
            // blasts, when the component is disabled.
            StopAllCoroutines();
        }

        protected override void Dispose(bool disposing)
        {
        }

        public void PlayAudio(int audio) {
            ZAudioManager.PlaySound(audio, gameObject);
        }

    }
}
