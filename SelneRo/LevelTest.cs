/*
 * Steps through the levels list one button press at a time, showing each level's scene prefab
 * under parentScene. A level ID is resolved through ConfigContext to its scene and then to its
 * bundle. If ZBundleManager already holds that bundle, the prefab is instantiated at once.
 * Otherwise the ZBundleController added in Start loads it, and BundleInspector waits on its state
 * before instantiating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;
using ZStart.Core.Util;

/// <summary>
/// ZBundle测试/
/// </summary>
public class LevelTest : MonoBehaviour
{
    /// <summary>
    /// 关卡/
    /// </summary>
    public List<int> levels;

    /// <summary>
    /// 资源管理器/
    /// </summary>
    ZBundleController loadController;

    /// <summary>
    /// 场景/
    /// </summary>
    public Transform parentScene;

    /// <summary>
    /// 索引/
    /// </summary>
    int index = 0;

    /// <summary>
    /// 初始化/
    /// </summary>
    void Start()
    {
        loadController = gameObject.AddComponent<ZBundleController>();
    }

    /// <summary>
    /// 加载下一关/
    /// </summary>
    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 100, 30), "TextNextLevel"))
        {
            LoadNext();
        }
    }

    /// <summary>
    /// 加载下一关/
    /// </summary>
    void LoadNext()
    {
        // Wraps to the first level after the last, so with levels [a, b] presses load a, b, a; an
        // empty list throws at the index below.
        if (index >= levels.Count)
        {
            index = 0;
        }
        int levelID = levels[index];
        CheckLevelBundle(levelID);
        index++;
    }

    /// <summary>
    /// 加载现场/
    /// </summary>
    /// <param name="level"></param>
    void CheckLevelBundle(int levelID)
    {
        // The current scene is removed even when the new one still has to load.
        GameObjectUtil.DestroyChildren(parentScene);

        // IDs below 1 are logged and replaced by a fixed default level.
        if (levelID < 1)
        {
            Debug.LogError("can not find level id that request = " + levelID + "!!!!!");
            levelID = 80101000;
        }

        //获取关卡数据/
        LevelModel levelModel = ConfigContext.Instance.GetPVELevelByID(levelID);

        //获取现场路径／
        SceneInfo sceneInfo = ConfigContext.Instance.GetSceneByID(levelModel.sceneID);

        //获取资源／
        BundleModel bundleModel = ConfigContext.Instance.GetBundleByID(sceneInfo.bundle);
        bool has = ZBundleManager.Instance.HasBundle(bundleModel.url, bundleModel.version);
        if (has)
        {
            //创建场景/
            SceneInfo info = ConfigContext.Instance.GetSceneByID(levelModel.sceneID);
            GameObject prefab = ZAssetController.Instance.GetPrefab<GameObject>(info.asset);
            GameObjectUtil.InstantiateObject<Transform>(prefab.transform, parentScene, LayerMaskType.DEFAULT);
        }
        else
        {
            //加载资源包加载场景/
            loadController.LoadBundle(bundleModel.url, bundleModel.version, bundleModel.type);
            // Stops only this component's coroutines, so an earlier level's watcher cannot also
            // instantiate its scene; coroutines run by other components keep going.
            StopAllCoroutines();
            StartCoroutine(BundleInspector(levelID));
        }
    }

    /// <summary>
    /// 数据检查/
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    IEnumerator BundleInspector(int level)
    {
        // Polls once per frame while the controller still reports NORMAL; any end state other than
        // FINISH leaves parentScene empty.
        while (loadController.state == BundleLoadState.NORMAL)
        {
            yield return null;
        }
        if (loadController.state == BundleLoadState.FINISH)
        {
            //获取关卡数据/
            LevelModel levelModel = ConfigContext.Instance.GetPVELevelByID(level);

            //获取现场路径／
            SceneInfo info = ConfigContext.Instance.GetSceneByID(levelModel.sceneID);
            GameObject prefab = ZAssetController.Instance.GetPrefab<GameObject>(info.asset);
            GameObjectUtil.InstantiateObject<Transform>(prefab.transform, parentScene, LayerMaskType.DEFAULT);
        }
    }

}
