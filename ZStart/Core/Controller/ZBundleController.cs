/*
 * Fetches an asset bundle through Unity's cache-or-download path in a coroutine, then registers it
 * with ZBundleManager under its address and version. Callers poll state to learn when the load has
 * finished or failed.
 */
using System.Collections;
using UnityEngine;
using ZStart.Core.Enum;
using ZStart.Core.Manager;

namespace ZStart.Core.Controller
{
    /// <summary>
    /// Loads a bundle from its address into the bundle manager; state tells when it is done.
    /// </summary>
    public class ZBundleController : MonoBehaviour
    {
        public BundleLoadState state = BundleLoadState.NORMAL;

        public void LoadBundle(string url, uint version, BundleType type)
        {
            // Reset first, so a caller polling after a second call does not see the FINISH or
            // ERROR of the earlier load.
            state = BundleLoadState.NORMAL;
            StartCoroutine(LoadInspector(url, version, type));
        }

        IEnumerator LoadInspector(string url, uint version, BundleType type)
        {
            WWW www = WWW.LoadFromCacheOrDownload(url, (int)version);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                state = BundleLoadState.ERROR;
                yield break;
            }
            // ZBundleManager stores the bundle before state turns FINISH, so a poller that sees
            // FINISH can already find the bundle there.
            ZBundleManager.Instance.AddBundle(url, version, type, www.assetBundle);
            state = BundleLoadState.FINISH;
        }
    }
}
