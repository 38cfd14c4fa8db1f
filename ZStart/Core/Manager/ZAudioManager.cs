using UnityEngine;

namespace ZStart.Core.Manager
{
    /// <summary>
    /// Plays the sounds of the config on the object they belong to.
    /// </summary>
    public static class ZAudioManager
    {
        public static void PlaySound(long audioID, GameObject target)
        {
            if (audioID < 1 || target == null) return;
            AudioSource source = target.GetComponent<AudioSource>();
            if (source == null) source = target.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>("Audio/" + audioID);
            source.Play();
        }
    }
}
