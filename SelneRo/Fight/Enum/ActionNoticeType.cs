namespace SelneRo.Fight.Enum
{
	/// <summary>
	/// 游戏通知类型
	/// </summary>
	public enum ActionNoticeType
	{
		// 未知类型
		UnKnow = 0,

		///////////////////////////////平台相关

		/// <summary>
		/// 通讯异常
		/// </summary>
		OnConnectException = 1,

		/// <summary>
		/// 重连服务器
		/// </summary>
		OnReconnect = 2,

		/// <summary>
		/// 操作超时异常
		/// </summary>
		OnOperationException = 3,

		/// <summary>
		/// 请求超时
		/// </summary>
		OnRequestTimeOut = 4,

		/// <summary>
		/// 更改游戏速度
		/// </summary>
		OnTimeScale = 5,
		
		/// <summary>
		/// 检查游戏版本
		/// </summary>
		OnCheckVersion = 6,
		
		/// <summary>
		/// 加载版本数据成功
		/// </summary>
		OnLoadedVersion = 7,
		
		/// <summary>
		/// 加载限时数据
		/// </summary>
		OnLoadedActivity = 8,
		
		/// <summary>
		/// 更新游戏版本信息
		/// </summary>
		OnUpdateVersion = 9,
		
		/// <summary>
		/// HTTP请求服务器异常
		/// </summary>
		OnHttpException = 10,


		/// <summary>
		/// 平台已建立连接
		/// </summary>
		OnPlatformConnected = 11,

		/// <summary>
		/// 游戏开始
		/// </summary>
		OnGameStart = 12,

		/// <summary>
		/// 游戏中止
		/// </summary>
		OnGameStop = 13,
		
		
		/// <summary>
		/// 登录成功
		/// </summary>
		OnLoginComplete = 14,

		/// <summary>
		/// 自定义游戏事件
		/// </summary>
		OnCustomEvent = 15,

		///////////////////////////////战斗相关

		/// <summary>
		/// 战斗初始化
		/// </summary>
		OnFightInit = 16,

		/// <summary>
		/// 战斗结束到主城
		/// </summary>
		OnFightExit = 17,

		/// <summary>
		/// 战斗未选人监测
		/// </summary>
		OnFightAuto = 18,

		/// <summary>
		/// 战场进入
		/// </summary>
		OnFightReady = 19,

		/// <summary>
		/// 等待加载
		/// </summary>
		OnFightWait = 20,

		/// <summary>
		/// 开始战斗
		/// </summary>
		OnFightStart = 21,

		/// <summary>
		/// 暂停战斗
		/// </summary>
		OnFightPause = 22,

		/// <summary>
		/// 结束战斗
		/// </summary>
		OnFightOver = 23,

		/// <summary>
		/// 重新开始战斗
		/// </summary>
		OnFightRestart = 24,

		/// <summary>
		/// 关卡加载完成
		/// </summary>
		OnLevelLoaded = 25,

		/// <summary>
		/// 场景加载完成
		/// </summary>
		OnSceneLoaded = 26,




		/// <summary>
		/// 战斗倒计时
		/// </summary>
		OnReadyCountDown = 27,

		/// <summary>
		/// 更新出战节点
		/// </summary>
		OnUpdateFightNode = 28,

		/// <summary>
		/// 战斗单位攻击
		/// </summary>
		OnFighterAttack = 29,

		/// <summary>
		/// 战斗单位受伤
		/// </summary>
		OnFighterInjured = 30,

		/// <summary>
		/// 战斗单位死亡
		/// </summary>
		OnFighterDie = 31,

		/// <summary>
		/// 战斗技能使用
		/// </summary>
		OnSkillUse = 32,

		/// <summary>
		/// 生成UI插槽
		/// </summary>
		OnUISlotSpawn = 33,

		/// <summary>
		/// UI插槽点击事件
		/// </summary>
		OnUISlotClick = 34,

		/// <summary>
		/// 战斗PVP攻击
		/// </summary>
		OnPVPAttack = 35,

		/// <summary>
		/// 战斗队伍结束（不是战斗结束，return团军，换补充部队，
		/// 其他情况只用于服务器记录战损，不用于战报判断战斗结局）
		/// </summary>
		OnTeamOver = 36,

		/// <summary>
		/// 切换战斗关卡
		/// </summary>
		OnChangeLevel = 37,

		/// <summary>
		/// 战斗奖励
		/// </summary>
		OnFightAwards = 38,

		/// <summary>
		/// 面板跳转
		/// </summary>
		OnFightPanel = 39,

		/// <summary>
		/// 生成能力体
		/// </summary>
		OnAbilityTrigger = 40,

		/// <summary>
		/// 销毁能力体
		/// </summary>
		OnAbilityDestroy = 41,

		/// <summary>
		/// 生成伤害数字
		/// </summary>
		OnAbilityDamage = 42,

		/// <summary>
		/// 激活Actor
		/// </summary>
		OnActorsActive = 43,
		
		/// <summary>
		/// 销毁Actor
		/// </summary>
		OnActorDestroy = 44,
		
		/// <summary>
		/// 生成士兵
		/// </summary>
		OnActorsSpawn = 45,
		
		/// <summary>
		/// 生成道具
		/// </summary>
		OnItemSpawn = 46,
		
		/// <summary>
		/// 销毁道具
		/// </summary>
		OnItemDestroy = 47,
		
		/// <summary>
		/// 使用兵种技能
		/// </summary>
		OnUseArmySkill = 48,

		/// <summary>
		/// 编辑器行为
		/// </summary>
		EditorBehaviour = 49,

		/// <summary>
		/// 进入场景
		/// </summary>
		EnterScene = 50,
	}
}
