/*
 * Defines fixed numeric codes: ModuleCode picks a feature area, and each per-module enum such as
 * LoginCode or WorldCode numbers the operations inside it, with its summary naming the ModuleCode
 * value it pairs with. The other enums name notification kinds, connection, server and building
 * states, guild event kinds and result states. Nothing here holds state or runs logic. Every
 * meaning lives in the integer each member casts to, so renumbering a member changes every value
 * derived from it.
 */
using UnityEngine;

namespace SelneRo.IO.Enum
{
    #region 模块编码
    /// <summary>
    /// Values are not sequential: 1 is unused and BeatHeart sits at 999, so a check for values 0 to
    /// 9 would leave out the heartbeat module. Default, 0, is what an unset ModuleCode field holds.
    /// </summary>
    public enum ModuleCode
    {
        Default = 0,
        BeatHeart = 999,
        Login = 2,
        Role = 3,
        World = 4,
        Corps = 5,
        Store = 6,
        Mail = 7,
        Mission = 8,
        Prop = 9,
    }
    #endregion

    #region 心跳编码
    /// <summary>
    /// code:999
    /// </summary>
    public enum BeatHeartCode
    {
        Request = 0,
        Response = 1,
    }
    #endregion

    #region 登陆编码
    /// <summary>
    /// code:2
    /// </summary>
    public enum LoginCode
    {
        /// <summary>
        /// Numbering starts at 2, so 0 and 1 have no name, and a LoginCode left at its default of 0
        /// matches no member.
        /// </summary>
        IdentifyLogin = 2,
        AccountLogin = 3,
        Register = 4,
        BindAccount = 5,
        GetPhoneCode = 6,
        CheckPhone = 7,
        ChangePasswords = 8,
        ResetPassswords = 9,
        Platform = 10,
    }
    #endregion

    #region 角色编码
    /// <summary>
    /// code:3
    /// </summary>
    public enum RoleCode
    {
        /// <summary>
        /// Values run 1 to 10 with 2 and 8 unused, so the eight members do not fill the range and
        /// the highest value is not the member count.
        /// </summary>
        GetRoleInfo = 1,
        CreateRole = 3,
        UpdateGuide = 4,
        CheckPower = 5,
        GetOtherAccount = 6,
        UpdateAccount = 7,
        GetOtherRole=9,
        UpdateMenus=10,
    }
    #endregion

    #region 世界编码
    /// <summary>
    /// code:4
    /// </summary>
    public enum WorldCode
    {
        /// <summary>
        /// Fourteen members cover 1 to 15 with 10 skipped, so the values cannot be used as
        /// positions in a list.
        /// </summary>
        UpdateWorld = 1,
        Update_Node = 2,
        Open_Nodes = 3,
        Battle_Result = 4,
        Update_AllNodes = 5,
        Attack_Node=6,
        InitWorld = 7,
        CheckInvade=8,
        Refresh_Props=9,
        Draw_Prop = 11,
        GetFBAward = 12,
        ImmediatilyInvade = 13,
        CollectResource=14,
        CheckResource=15,
    }
    #endregion

    #region 战队编码
    /// <summary>
    /// code:5
    /// </summary>
    public enum CorpsCode
    {
        /// <summary>
        /// Contiguous from 1 to 22, one value per member, unlike the gapped module enums above.
        /// </summary>
        BindCode = 1,
        GetMember = 2,
        GetUnFighterMemebers = 3,
        GetFightMemebers = 4,
        SetFightMemeber = 5,
        UpgradeMember = 6,
        GetMyBattleInfo = 7,
        GetMemberDividends=8,
        GetVIPDividends=9,
        SetMemberUnBattle=10,
        GetInviteAward=11,
        GetParentMembers=12,
        GiftMember=13,
        GetMyRank = 14,
        GetParentRanks = 15,
        GetChildRanks = 16,
        StrongMe=17,
        GetStrongestCost=18,
        GetCommissionRank=19,
        GetWeekCommission=20,
        GetGrandSons=21,
        GetGift=22,
    }
    #endregion

    #region 任务编码
    /// <summary>
    /// code:8
    /// </summary>
    public enum MissionCode
    {
        /// <summary>
        /// Codes step by ten, so GetRewardMission is 20, not 2.
        /// </summary>
        GetCompletedMissions = 10,
        GetRewardMission = 20,
    }
    #endregion

    #region 邮件编码
    /// <summary>
    /// code:7
    /// </summary>
    public enum MailCode
    {
        /// <summary>
        /// Codes also step by ten, from 10 to 50.
        /// </summary>
        GetFriendMails=10,
        GetSystemMails=20,
        ReceiveGift=30,
        Delete=40,
        GetMailCount=50,
    }
    #endregion

    #region 道具编码
    /// <summary>
    /// code:9
    /// </summary>
    public enum PropCode
    {
        /// <summary>
        /// The values 1 to 3 are operations within module 9, per the summary.
        /// </summary>
        GetAllProps=1,
        UseProp=2,
        AutoUse=3,
    }
    #endregion
    #region 商店编码
    /// <summary>
    /// code:6
    /// </summary>
    public enum StoreCode
    {
        GetBill=1,
        BuyVip=2,
        BuyGem=3,
        BuyPower=4,
        BuyDiscountVip=5,
        BuyPropsByGem=6,
        BuyPropsByCoin=7,
    }
    #endregion

    #region 角色关系类型
    public enum RoleRelationType
    {
        /// <summary>
        /// Stranger is 0, so an unset relation reads as Stranger.
        /// </summary>
        Stranger = 0,
        Recommander = 1, 
        Friend = 2,
        Contacts = 3,
    }
    #endregion
    
    #region 分享类型
    public enum SocityType
    {
        Share = 0,
        Transmit = 1,
        Comment = 2,
    }
    #endregion

    #region 社交信息类型
    public enum SNSType
    {
        None = 0,
        Damage_Max = 1,
        Equip_Score = 2,
        Combat = 3,
        Pet = 4,
        Prop = 5,
        Skill = 6, 
    }
    #endregion

    #region 状态
    public enum ServerState
    {
        /// <summary>
        /// Declared from highest to lowest, and no member is 0, so default(ServerState) has no
        /// name. Comparisons follow the numbers: Recommend (5) &gt; Free (3) &gt; Full (1).
        /// </summary>
        Recommend=5,
        Maintain = 4,
        Free = 3,
        Busy = 2,
        Full = 1,
    }

    #endregion

    #region 菜单功能类型
    /// <summary>
    /// Shares names with ModuleCode but not numbers: (int)MenuFunctionType.Store is 7, which is
    /// ModuleCode.Mail, and Prop is 4 here but 9 there, so casting one to the other through int
    /// lands on a different member.
    /// </summary>
    public enum MenuFunctionType
    {
        None = 0,
        Corps = 1,
        Invite = 2,
        Commission = 3,
        Prop = 4,
        Socity = 5,
        Master = 6,
        Store = 7,
        Mission = 8,
        Story = 9,
        Pack = 10,
        Invade = 11,
        FB = 12,
        Energy = 13,
    }
    #endregion

    #region 传送门类型
    public enum ProtalType
    {
        None = 0,
        Collect_Coin = 1,
        Collect_Wood = 2,
        Collect_Stone = 3,
        Collect_Metal = 4,
    }
    #endregion

    #region 世界节点类型
    public enum WorldNodeType
    {
        /// <summary>
        /// Castle is 0, so an unset node type reads as Castle, not Empty (7).
        /// </summary>
        Castle = 0,
        PVP_One = 1,
        PVP_Group = 2,
        Duty_Active = 3,
        Duty_Reserve = 4,
        Activity = 5,
        Freedom = 6,
        Empty = 7,
        FB = 8,
        NPCCASTLE = 9,
        NewBorn = 10,
    }
    #endregion

    #region 通知类型
    public enum IONotifyType
    {
        /// <summary>
        /// 2 is unused between OnCDOver and OnLoadProgress. NotifyData stores these values as int,
        /// with None (0) as its cleared state, so each value must stay unique.
        /// </summary>
        None = 0,
        OnCDOver = 1,
        OnLoadProgress = 3,
        OnOptionException = 4,
        OnMenuUpdate = 5,
        OnShowMenus = 6,
        OnShowResource = 7,
        OnDeveloping = 8,
        OnConnectState = 9,
        OnNetworkState = 10, // 网络状态变化
        OnHttpState = 11, // HTTP异步返回数据
        OnLogin = 12,
        OnLogout = 13,
        OnBuyGem = 14,
        OnBindAward = 15,
        OnGiftAward=16,
        OnAccountInit=17,
        OnAccountsUpdate=18,
        OnRolesUpdate=19,
        OnRoleGifted=20,
        OnRoleCreated=21,
        OnRoleNotExit=22,
        OnRoleExited=23,
        OnRoleRefresh=24,
        OnRoleUpgrade=25,
        OnRoleUpdate=26,
        OnRoleStronger=27,
        OnRoleStrongest=28,
        OnBillUpdate=29,
        OnOtherUpdate=30,
        OnAllPropsUpdate=31,
        OnUsedPropsUpdate=32,
        OnPropsUpdate=33,
        OnPropsDestroy=34,
        OnGuideUpdate=35,
        OnGuideOver=36,
        OnIconUpdate=37,
        OnResourceUpdate=38,
        OnAttributeUpdate=39,
        OnPlotOver=40,
        OnGoalUpdate=41,
        OnMissionsUpdate=42,
        OnMissionAward=43,
        OnMemberCommission = 44,
        OnCommissionRanks = 45,
        OnCommissionWeeks=46,
        OnMailsUpdate=47,
        OnMailAccept=48,
        OnMailSend=49,
        OnCheckPhone=50,
        OnValidateUpdate = 51,
        OnBindAccount = 52,
        OnPasswordUpdate = 53,
        OnTerritoryUpdate = 54,
        OnBuildingUpdate = 55,
        OnBuildingAdd = 56,
        OnBuildingProduce = 57, 
        OnLearningBuilding = 58,
        OnLearningCancel = 59,
        OnLearningSkill = 60,
        OnCollectAP = 61,
        OnBuyResource = 62,
        OnWorldInit = 63,
        OnWorldUpdate = 64,
        OnWorldInvade = 65,
        OnWorldCenter = 66,
        OnWorldNodeUpdate = 67,
        OnWorldNodeSpy = 68,
        OnWorldNodeOpen = 69,
        OnWorldNodesOpen = 70,
        OnWorldNodeAttack = 71,
        OnWorldBlockOpen = 72,
        OnWorldUpdateNews = 73,
        OnWorldBattle = 74,
        OnWorldCollect=75,
        OnWorldUpdateProps=76,
        OnWorldFBAwards=77,
        OnWorldCheckResource=78,
        OnCorpsInitMine = 79,
        OnCorpsParent = 80,
        OnCorpsUpdateMine = 81,
        OnCorpsActiveDuty = 82,
        OnCorpsReserveDutyBegin = 83,
        OnCorpsReserveDuty = 84,
        OnCorpsReserveDutyEnd = 85,
        OnCorpsUpdateMember = 86,
        OnCorpsUpdateFighters = 87,
        OnCorpsInviteAward = 88,
        OnCorpsRanksUpdate=89,
        OnPropsBuy = 90,
        OnDealUpdate = 91,
        OnVIPUpgrade=92,
        OnVIPCommissionUpdate = 93,
        OnDiscount=94,
        // Screen notices that no other part sends or hears.
        AnimationOver = 95,
        UpdateCorpsSkills = 96,
        Tip = 97,
        Share = 98,
        ShareGame = 99,
        Show_HeroGroup = 100,
        Buy_GemGroup = 101,
        GetTanbi = 102,
        UPDATE_TITLE_INFO = 103,
    }
    #endregion

    #region 世界异常码
    public enum ExceptionCode
    {
        /// <summary>
        /// Response is the only member, so the default value 0 has no name.
        /// </summary>
        Response = 1,
    }
    #endregion

    #region 连接状态
    /// <summary>
    /// The underlying type is byte, so every member must fit in 0 to 255.
    /// </summary>
    public enum ConnectState : byte
    {
        /// <summary>
        /// 连接上
        /// </summary>
        Connecting = 0,
        /// <summary>
        /// 数据连接
        /// </summary>
        Connected = 1,
        /// <summary>
        /// 正常关闭
        /// </summary>
        Close = 2,
        /// <summary>
        /// 断开连接
        /// </summary>
        Disconnected = 3,
        /// <summary>
        /// 连接异常
        /// </summary>
        Exception = 4,
        /// <summary>
        /// 收到数据包
        /// </summary>
        ReceivePack = 5,
        /// <summary>
        /// 超时
        /// </summary>
        TimeOut = 6,
        /// <summary>
        /// 不连接
        /// </summary>
        NoConnect = 7,
    }
    #endregion

    #region 建设进度状态
    /// <summary>
    /// 领地建筑状态
    /// </summary>
    public enum BuildingState
    {
        /// <summary>
        /// 尚未建设、未完成建设
        /// </summary>
        None = 0,
        /// <summary>
        /// 建设中
        /// </summary>
        Building = 1,
        /// <summary>
        /// 已建成
        /// </summary>
        Created = 2,
    }
    #endregion
    #region 公会事件类型
    /// <summary>
    /// Apply and Recommand jump to 500 and 501, leaving 5 to 499 unnamed, so a numeric test such as
    /// value &gt; Fire also matches both of them.
    /// </summary>
    public enum CorpsTransactionType
    {
        /// <summary>
        ///空事件，公会探访使用此事件
        /// </summary>
        Unknow = 0,

        /// <summary>
        /// 会长入会事件会产生请求，其它类型则直接入会成功
        /// </summary>
        Join = 1,

        /// <summary>
        /// 会员退会事件
        /// </summary>
        Leave = 2,

        /// <summary>
        /// 会长拒绝入会请求事件
        /// </summary>
        Refuse = 3,

        /// <summary>
        /// 会长解雇会员事件
        /// </summary>
        Fire = 4,

        /// <summary>
        /// 会长审批会话，不记录到事件并隐藏
        /// </summary>
        Apply = 500,

        /// <summary>
        /// 申请入会
        /// </summary>
        Recommand = 501,
    }
    #endregion

    #region 战队事件类型
    /// <summary>
    /// Unknow, 0, is the only member and also the default.
    /// </summary>
    public enum WorldBehaviourType
    {
        /// <summary>
        /// 空事件，战队探访使用此事件
        /// </summary>
        Unknow=0,
    }
    #endregion

    #region 事件异常
    public enum ExceptionState
    {
        /// <summary>
        /// Success is 0, so a default value reads as success. By prefix, login codes fill 1 to 9 (2
        /// unused), role and shortage codes fill 30 to 53, node codes step by ten from 60 to 110,
        /// and Role_Strongest stands alone at 350.
        /// </summary>
        Success = 0,
        Login_No = 1,
        Login_Phone_Exisited = 3,
        Login_Phone_NoValidate = 4,
        Login_Register_Failed = 5,
        Login_Failed = 6,
        Login_Phone_Error = 7,
        Login_ChangePsw_Failed = 8,
        Login_ResetPsw_Failed = 9,
        Systerm_Error = 10,
        Cookies_Error = 20,
        Account_OtherPlace = 21,

        Role_Not_Found = 30,
        Role_Need_Create = 40,
        Role_Exisited = 50,

        NotEnough_Gem = 51,
        NotEnough_Power = 52,
        NotEnough_Star=53,

        Node_NotOpen = 60,
        Node_OtherZoneAttacking = 70,
        Node_NotExisited = 80,
        Node_RequiredFail = 90,
        Node_IDErroe = 100,
        Node_Opened = 110,

        Role_Strongest = 350,
    }
    #endregion
}
