/*
 * Loads prefabs from AssetBundles on the local disk. Start empties the bundle cache, works out the
 * project folder and registers a common bundle with ZBundleManager. Each OnGUI button then builds
 * a bundle path from preString, a category folder and the typed prefabName, and starts a loader
 * coroutine. The loaders wait for the cache, clear prefabParent's children and fetch the bundle at
 * version 1. They then instantiate one named prefab under prefabParent and unload the bundle while
 * keeping the clone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Util;

/// <summary>
/// ZBundle测试/
/// </summary>
public class BundleTest : MonoBehaviour
{
    /// <summary>
    /// 预制体位置/
    /// </summary>
    public Transform prefabParent;

    /// <summary>
    /// 预制体名字/
    /// </summary>
    public string prefabName = "LingBoli";

    /// <summary>
    /// Parent folder of Application.dataPath, set in Start and used as the root of every bundle
    /// URL.
    /// </summary>
    string parentFile = string.Empty;

    public string preString = "IOS";
    

    /// <summary>
    /// 初始化/
    /// </summary>
    void Start()
    {
        // Clearing the cache at startup means the first load of each bundle in a run reads it from
        // disk again instead of taking a copy cached by an earlier run.
        Caching.CleanCache();

        parentFile = Directory.GetParent(Application.dataPath).ToString();

        // With preString "IOS" this gives .../Bundles/IOS/Heros/CommonHero_IOS.unity3d in the
        // folder that holds Assets.
        string bundleURL = "file://" + parentFile + "/Bundles/" + preString + "/Heros/CommonHero_" + preString + ".unity3d";
        StartCoroutine(LoadCommonInspector(bundleURL, 1));
    }

    /// <summary>
    /// 可加载测试/
    /// </summary>
    void OnGUI()
    {
        // The typed text is read again when each download finishes, so editing the field during a
        // download changes which asset is loaded.
        prefabName = GUI.TextField(new Rect(0, 0, 300, 30), prefabName);
        if (GUI.Button(new Rect(0, 50, 100, 30), "Update Hero"))
        {
            // With the defaults this builds .../Bundles/IOS/Heros/LingBoli_IOS.unity3d.
            string bundleURL = "file://" + parentFile + "/Bundles/" + preString + "/Heros/" + prefabName + "_" + preString + ".unity3d";
            StartCoroutine(LoadHeroInspector(bundleURL, 1));
        }
        if (GUI.Button(new Rect(105, 50, 100, 30), "Update Level"))
        {
            string bundleURL = "file://" + parentFile + "/Bundles/" + preString + "/Levels/" + prefabName+ "_" + preString + ".unity3d";
            StartCoroutine(LoadLevelInspector(bundleURL, 1));

        }
        if (GUI.Button(new Rect(210, 50, 100, 30), "Update Tile"))
        {
            // Tiles use the same loader as levels; only the folder in the path differs.
            string bundleURL = "file://" + parentFile + "/Bundles/" + preString + "/Tiles/" + prefabName+"_" + preString + ".unity3d";
            StartCoroutine(LoadLevelInspector(bundleURL, 1));
        }

        if (GUI.Button(new Rect(315, 50, 100, 30), "Update Hero FB"))
        {
            // Same bundle path as Update Hero; the loader asks for the prefab with an "_FB" suffix
            // instead.
            string bundleURL = "file://" + parentFile + "/Bundles/" + preString + "/Heros/" + prefabName + "_" + preString + ".unity3d";
            StartCoroutine(LoadHeroFBInspector(bundleURL, 1));
        }
    }

    /// <summary>
    /// 加载设置/
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    IEnumerator LoadLevelInspector(string url, int version)
    {
        // LoadFromCacheOrDownload needs the cache system to be ready, so every loader polls
        // Caching.ready one frame at a time first.
        while (!Caching.ready)
        {
            yield return null;
        }

        // The old clone is removed before the new one loads; this loader waits for the cache
        // before clearing, while the hero loaders clear first.
        GameObjectUtil.DestroyChildren(prefabParent);
        yield return null;

        // Version 1 on every call means a bundle already cached at this URL is reused within a run
        // rather than read again.
        using (WWW www = WWW.LoadFromCacheOrDownload(url, version))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                // Throwing ends the coroutine, so after a failed download nothing is instantiated
                // and prefabParent stays empty.
                throw new Exception("WWW download:" + www.error);
            }

            // The asset name comes from prefabName as it is now, not as it was when the button was
            // pressed.
            GameObject prefab = www.assetBundle.LoadAsset<GameObject>(prefabName);
            GameObject clone = Instantiate(prefab);
            clone.transform.parent = prefabParent;
            // The bundle is unloaded after instantiation so the same bundle can be loaded again.
            www.assetBundle.Unload(false);
            www.Dispose();
        }
    }

    /// <summary>
    /// 英雄测试/
    /// </summary>
    /// <param name="url"></param>
    /// <param name="version"></param>
    /// <returns></returns>
    IEnumerator LoadCommonInspector(string url, uint version)
    {
        // Runs DownloadBundle and ends only when it has finished.
        yield return StartCoroutine(DownloadBundle(url, version));
    }

    /// <summary>
    /// 加载设置/
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    IEnumerator LoadHeroFBInspector(string url, int version)
    {
        GameObjectUtil.DestroyChildren(prefabParent);
        yield return null;

        while (!Caching.ready)
        {
            yield return null;
        }

        using (WWW www = WWW.LoadFromCacheOrDownload(url, version))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                throw new Exception("WWW download:" + www.error);
            }

            // Looks for a prefab named prefabName plus "_FB", e.g. "LingBoli_FB", inside the same
            // hero bundle.
            GameObject prefab = www.assetBundle.LoadAsset<GameObject>(prefabName + "_FB");
            GameObject clone = Instantiate(prefab);
            clone.transform.parent = prefabParent;
            www.assetBundle.Unload(false);
            www.Dispose();
        }
    }

    /// <summary>
    /// 加载设置/
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    IEnumerator LoadHeroInspector(string url, int version)
    {
        GameObjectUtil.DestroyChildren(prefabParent);
        yield return null;

        while (!Caching.ready)
        {
            yield return null;
        }

        using (WWW www = WWW.LoadFromCacheOrDownload(url, version))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                throw new Exception("WWW download:" + www.error);
            }

            GameObject prefab = www.assetBundle.LoadAsset<GameObject>(prefabName);
            GameObject clone = Instantiate(prefab);
            clone.transform.parent = prefabParent;
            www.assetBundle.Unload(false);
            www.Dispose();
        }
    }

    /// <summary>
    /// 下载资源包/
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public IEnumerator DownloadBundle(string url, uint version)
    {
        while (!Caching.ready) yield return null;

        // The version is kept as uint but the cache call takes an int, hence the cast.
        using (WWW www = WWW.LoadFromCacheOrDownload(url, (int)version))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                throw new Exception("WWW download:" + www.error);
            }
            // Unlike the other loaders, this one does not unload the bundle; it hands it to
            // ZBundleManager under its URL and version as a COMMON bundle.
            ZBundleManager.Instance.AddBundle(url, version, BundleType.COMMON, www.assetBundle);
            www.Dispose();
        }
    }
}
