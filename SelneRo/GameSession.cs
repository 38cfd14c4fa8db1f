using System;
using System.Collections;
using UnityEngine;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Manager;
using SelneRo.IO;
using SelneRo.IO.Model;
using ZStart.Core;
using ZStart.Core.Controller;

/// <summary>
/// The program's start and its scene root: creates the account, the cookie, the messagers, the
/// fight proxy, the config, the UI root with the menu bar (the scene's HUD) and the stage, then raises the game-start notice. The
/// server address is the setting SELNERO_SERVER (an environment variable), by default this
/// machine.
/// </summary>
public class GameSession : MonoBehaviour
{
    public static GameSession Instance;

    /// <summary>
    /// Bytes of requests counted by GameBaseProxy.SendRequest.
    /// </summary>
    public static long dataSize = 0;

    public bool testMode = false;

    public AccountModel account;
    public CookieModel cookie;
    public MessagerBehaviour messager;
    public FightProxy fightProxy;

    void Awake()
    {
        Instance = this;
        string server = Environment.GetEnvironmentVariable("SELNERO_SERVER");
        IOContext.HTTP_SERVER_OPTION = string.IsNullOrEmpty(server) ? "http://127.0.0.1:8080/option.ashx" : server;

        account = new AccountModel();
        cookie = new CookieModel();
        cookie.ParseDefaultAccount(ZAppContext.ReadString(ZAppContext.AppPrefEnum.Account));

        messager = gameObject.AddComponent<MessagerBehaviour>();
        messager.Registers(account);
        fightProxy = new FightProxy();

        new ConfigContext().Load();

        ZUIController ui = new GameObject("UI").AddComponent<ZUIController>();
        ui.transform.SetParent(transform, false);
        ZAssetController.Instance.ActivateAsset<MenuTopGroup>(ui.transform);
        ZAssetController.Instance.ActivateAsset<AlertController>(transform);
        gameObject.AddComponent<StageLevel>();
    }

    /// <summary>
    /// The game starts once every part has run its Start.
    /// </summary>
    IEnumerator Start()
    {
        yield return null;
        ActionNotifyManager<object>.ExcuteNotify(ActionNoticeType.OnGameStart, null);
    }
}
