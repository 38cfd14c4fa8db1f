/*
 * Plays UI sounds through a single AudioSource that sits on the scene's AudioListener, scaling
 * each requested volume by a global volume stored through ZAppContext. The shorter PlaySound
 * overloads supply default volume and pitch of 1 and pass through to the three-argument version.
 * That version finds or creates the listener once and caches it in static state. The global volume
 * is read from preferences on first access and written back only when it changes.
 */
using UnityEngine;
using ZStart.Core;

public class AudioUtil
{
    public static AudioSource PlaySound(AudioClip clip)
    {
        return PlaySound(clip, 1f, 1f);
    }

    public static AudioSource PlaySound(AudioClip clip, float volume)
    {
        return PlaySound(clip, volume, 1f);
    }

    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
    {
        // The final volume is the product: a request of 0.5 with a global 0.01 gives 0.005, which
        // fails the 0.01 check below, so nothing plays and null is returned.
        volume *= soundVolume;

        if (clip != null && volume > 0.01f)
        {
            // If no AudioListener exists, one is added to the main camera, or failing that to any
            // camera; with no camera at all the method returns null.
            if (audioListener == null)
            {
                audioListener = UnityEngine.Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
                if (audioListener == null)
                {
                    Camera cam = Camera.main;
                    if (cam == null) cam = UnityEngine.Object.FindObjectOfType(typeof(Camera)) as Camera;
                    if (cam != null) audioListener = cam.gameObject.AddComponent<AudioListener>();
                }
            }

            if (audioListener != null)
            {
                // One source is reused per listener, so a new call replaces whatever clip that
                // source is still playing.
                AudioSource source = audioListener.GetComponent<AudioSource>();
                if (source == null) source = audioListener.gameObject.AddComponent<AudioSource>();
                source.pitch = pitch;
                source.clip = clip;
                source.volume = volume;
                source.Play();
                return source;
            }
        }
        return null;
    }
    #region Vars
    static float mGlobalVolume = 1f;
    static AudioListener audioListener;
    static bool mLoaded = false;
    #endregion

    #region Properties
    /// <summary>
    /// Global sound volume.
    /// </summary>

    static public float soundVolume
    {
        get
        {
            // The first read overwrites the 1f default with the stored preference; the setter also
            // sets mLoaded, so a later read does not replace a value that was just assigned.
            if (!mLoaded)
            {
                mLoaded = true;
                mGlobalVolume = ZAppContext.ReadFloat(ZAppContext.AppPrefEnum.Sound);
            }
            return mGlobalVolume;
        }
        set
        {
            if (mGlobalVolume != value)
            {
                mLoaded = true;
                mGlobalVolume = value;
                ZAppContext.WriteFloat(ZAppContext.AppPrefEnum.Sound, value);
            }
        }
    }
    #endregion
}
