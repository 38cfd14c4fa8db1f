using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZStart.Core;
using ZStart.Core.Controller;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;
using ZStart.Core.Util;
using SelneRo.Fight.Enum;
using SelneRo.Fight.Manager;
using SelneRo.Fight.Model;
using SelneRo.Fight.Util;
using SelneRo.IO.Enum;
using SelneRo.IO.Manager;
using SelneRo.IO.Model;

public abstract class PopFightPanel : GamePanel
{
	public PopItemDetail[] items;
	public ArmyBehaviour redArmy;
	public ArmyBehaviour blueArmy;
	public RectTransform enemyParent;
	public PopStateItem enemyItem;
	public Image defender;
	public AnimationButton[] raceButtons;
	public Text titleLabel;
	public Image itemAlarmImage;
	public SkillCDComponent energyComp;
	public RectTransform hitPoint;
	public RectTransform terrainBox;
	public SliderLabelComponent loadingComp;
	public WorldBGComponent terrainComp;
	public SliderLabelComponent hpComp;
	public PopCellGroup popGroup;
	public BuyItemGroup buyItemGroup;
	public PopGoalGroup goalGroup;
	public GameObject pauseButton;
	public GameObject pauseBox;
	public RectTransform propBox;
	public GameObject maskBox;
	public RectTransform raceBox;
	public float tipTime = 3;
	public float caromInterval = 2;
	public float alarmTime = 20;
	public float popInterval = 0.04f;
	public int baseScore = 5;
	public int maxScore = 10000;
	public PopSlotUnit selectedSlot;
	public AnimationButton selectedRaceBtn;
	public float fightTime;
	public bool tipPause;
	public float tipCounter;
	public ActorRaceType caromRace;
	public FightPhaseType phase;
	public PropAttributeModel usingProp;
	public int caromCounter;
	public float caromTime;
	public float caromAddDamage;
	public float numberAddDamage;
	public bool isSettlement;
	public bool isEnergy;

	public int score;
	public long nodeID;
	public float energy;
	public bool isWin = false;
	public int buyNumber = 0;

	protected PopFightPanel ()
	{
	}

	protected override void Init ()
	{
		phase = FightPhaseType.None;
		for (int i = 0; i < items.Length; i++) {
			if (items[i].button != null) {
				items[i].button.AddListener (ClickItemHandler);
			}
		}
		for (int j = 0; j < raceButtons.Length; j++) {
			raceButtons [j].AddListener (ClickRaceButtonHandler);
			ActorRaceType race = (ActorRaceType)raceButtons [j].id;
			raceButtons [j].icon.sprite = ZIconController.Instance.GetRaceSprite (race, ZSpriteState.Normal);
		}
		caromInterval = float.Parse (ConfigContext.Instance.GetConfigItem (GameConfigEnum.PopCell_Carom_Time));
		alarmTime = float.Parse (ConfigContext.Instance.GetConfigItem (GameConfigEnum.PopCell_Time_Alarm));
		popInterval = float.Parse (ConfigContext.Instance.GetConfigItem (GameConfigEnum.PopCell_Time_Pop));
		maxScore = int.Parse (ConfigContext.Instance.GetConfigItem (GameConfigEnum.PopCell_Score_Max));
		baseScore = int.Parse (ConfigContext.Instance.GetConfigItem (GameConfigEnum.PopCell_Score_Base));
		energyComp.AddListener (ClickEnergyHandler);
		StartCoroutine (InitSlotsDelay ());
	}

	public override void AddListeners ()
	{
		ActionNotifyManager<FightSkillModel>.AddListener (ActionNoticeType.OnSkillUse, gameObject, Action_TriggerSkill);
		ActionNotifyManager<bool>.AddListener (ActionNoticeType.OnCustomEvent, gameObject, CustomNotifyHandler);
		IONotifyManager.AddListener (IONotifyType.OnHttpState, gameObject, Action_HttpState);
		IONotifyManager.AddListener (IONotifyType.OnWorldBattle, gameObject, Action_AwardResult);
		IONotifyManager.AddListener (IONotifyType.OnWorldNodeAttack, gameObject, Action_AttackIsland);
		IONotifyManager.AddListener (IONotifyType.OnMenuUpdate, gameObject, Action_MenuUpdate);
		IONotifyManager.AddListener (IONotifyType.OnGuideOver, gameObject, Action_GuideOver);
		IONotifyManager.AddListener (IONotifyType.OnPropsBuy, gameObject, Action_UpdateProps);
		IONotifyManager.AddListener (IONotifyType.OnGoalUpdate, gameObject, Action_UpdateGoals);
	}

	public override void RemoveListeners ()
	{
		ActionNotifyManager<FightSkillModel>.RemoveListener (ActionNoticeType.OnSkillUse, gameObject);
		IONotifyManager.RemoveListener (IONotifyType.OnHttpState, gameObject);
		IONotifyManager.RemoveListener (IONotifyType.OnWorldBattle, gameObject);
		IONotifyManager.RemoveListener (IONotifyType.OnWorldNodeAttack, gameObject);
		IONotifyManager.RemoveListener (IONotifyType.OnMenuUpdate, gameObject);
		IONotifyManager.RemoveListener (IONotifyType.OnGuideOver, gameObject);
		IONotifyManager.RemoveListener (IONotifyType.OnPropsBuy, gameObject);
		IONotifyManager.RemoveListener (IONotifyType.OnGoalUpdate, gameObject);
		ActionNotifyManager<bool>.RemoveListener (ActionNoticeType.OnCustomEvent, gameObject);
	}

	public override void Appear ()
	{
		fightTime = Time.realtimeSinceStartup;
		ADImageInfo imageInfo = ConfigContext.Instance.proxy.randomADImage;
		loadingComp.UpdateBGImage (ZAssetController.Instance.GetSprite (imageInfo.path));
		loadingComp.UpdateTip (ZLanguageManager.GetPopupwin ("Game.Tip." + UnityEngine.Random.Range (1, 11)));
		loadingComp.UpdateAmount (0);
		loadingComp.Show ();
		propBox.anchoredPosition = Vector3.zero;
		raceBox.anchoredPosition = new Vector3(0,-150,0);
		pauseBox.SetActive (false);
		propBox.gameObject.SetActive (true);
		energyComp.id = 0;
		energyComp.UpdateIcon (null);
		buyItemGroup.Disappear ();
		IONotifyManager.SendNotify (IONotifyType.OnShowMenus, false);
		IONotifyManager.SendNotify (IONotifyType.OnShowResource, new ShowInfo (false, false));
		buyNumber = 0;
		energy = 0;
		isSettlement = false;
		popGroup.Clear ();
		// A panel reopened after a finished battle goes back to Init. SwitchState ignores
		// Init when it is already the current phase.
		if (phase == FightPhaseType.Over) {
			SwitchState (FightPhaseType.Init);
		}
	}

	public override void Disappear ()
	{
		StopAllCoroutines ();
		base.Disappear ();
	}

	protected virtual void CheckSlotsState ()
	{
	}

	protected virtual void AddBattleNumber (float number, PopItemTypeEnum type)
	{
	}

	protected virtual void TriggerItemBefore ()
	{
	}

	protected virtual void TriggerItemAfter ()
	{
	}

	protected virtual void BattleOver (bool win)
	{
	}

	protected virtual void CheckReplenish ()
	{
		StartCoroutine (InspectorReplenish ());
	}

	public void Handler_CloseItems ()
	{
		buyItemGroup.Disappear ();
		DestroyItem ();
		TriggerItemAfter ();
		CheckSlotsState ();
		SwitchState (FightPhaseType.Fighting);
	}

	public virtual void Handler_ExitPop ()
	{
		if (GuideController.Instance.isComplete) {
			pauseBox.SetActive (false);
			maskBox.SetActive (false);
			BattleOver (false);
		}
	}

	public void Handler_Pause ()
	{
		pauseBox.SetActive (true);
		DestroyItem ();
		SwitchState (FightPhaseType.Pause);
	}

	public void Handler_GoonPop ()
	{
		pauseBox.SetActive (false);
		SwitchState (FightPhaseType.Fighting);
		CheckSlotsState ();
	}
	
	void ClickRaceButtonHandler (AnimationButton button)
	{
		if (selectedRaceBtn == button) {
			return;
		}
		ActorRaceType race = (ActorRaceType)button.id;
		if (selectedRaceBtn == null) {
			popGroup.HighlightCells (PopItemTypeEnum.Discolor, true);
		} else {
			ActorRaceType prevRace = (ActorRaceType)selectedRaceBtn.id;
			selectedRaceBtn.PlayState (AnimationButton.ButtonState.Idle);
			selectedRaceBtn.icon.sprite = ZIconController.Instance.GetRaceSprite (prevRace, ZSpriteState.Normal);
		}
		selectedRaceBtn = button;
		button.icon.sprite = ZIconController.Instance.GetRaceSprite (race, ZSpriteState.Selected);
		button.PlayState (AnimationButton.ButtonState.Open);
	}
	
	void ClickEnergyHandler (SkillCDComponent comp)
	{
		// The energy prop can be used only with a full bar and a prop already assigned by
		// UpdateEnergy. Using it resets both; a Discolor prop swaps the prop box out for the race
		// box, which its use swaps back.
		if (energy < 100||energyComp.id<1) {
			return;
		}
		// isEnergy marks the prop as coming from the energy bar, so later code skips pack cost and
		// the server UseProp call.
		isEnergy = true;
		usingProp = ConfigContext.Instance.GetPropAttribute (energyComp.id);
		PopItemTypeEnum type = (PopItemTypeEnum)(int)usingProp.attribute.GetBasic (AttributeType.PopItem_TriggerType);
		TriggerProp (type);
		energyComp.UpdateAmount (0);
		energyComp.PlayState (AnimationButton.ButtonState.Idle);
		energy = 0;
		energyComp.id = 0;
		energyComp.UpdateIcon (null);
		if (type == PopItemTypeEnum.Discolor) {
			propBox.DOLocalMoveY (-150, 0.2f);
			raceBox.DOLocalMoveY (0, 0.2f);
		}
	}

	/// <summary>
	/// Press lifts the group for preview; release fires it. Input is ignored outside Fighting and
	/// UseItem, and a press during UseItem only records nothing. Normal-state slots never fire.
	/// </summary>
	protected virtual void ClickSlotHandle (PopSlotUnit slot, bool pressed)
	{
		if (slot == null || (phase != FightPhaseType.Fighting && phase != FightPhaseType.UseItem)) {
			return;
		}
		tipCounter = 0;
		if (pressed) {
			if (phase == FightPhaseType.UseItem || slot.state == PopStateEnum.Normal) {
				return;
			}
			List<PopSlotUnit> allSlots = null;
			if (slot.state == PopStateEnum.Bomb) {
				allSlots = popGroup.GetSlots (slot);
			} else {
				allSlots = popGroup.GetSimilarSlots (slot);
			}
			if (allSlots == null) {
				return;
			}
			for (int i = 0; i < allSlots.Count; i++) {
				allSlots [i].isTween = true;
				allSlots [i].SwitchCellState (FSMStateType.Lifting);
			}
		} else {
			selectedSlot = slot;
			// While an item is armed, the release applies the item to this slot instead of firing.
			if (phase == FightPhaseType.UseItem && usingProp != null && usingProp.ID > 0) {
				StartCoroutine (InspectorUseItem (slot));
				return;
			}
			// Bombs are lifted on press but are not fired here on release.
			if (slot.state == PopStateEnum.Bomb) {
				return;
			}
			if (slot.state != PopStateEnum.Normal) {
				List<PopSlotUnit> sameSlots = popGroup.GetSimilarSlots (slot);
				if (sameSlots == null) {
					return;
				}
				StartCoroutine (InspectorFire (slot.race, sameSlots,true));
			}
		}
	}

	/// <summary>
	/// Hit handling. After Over, hits still play visuals, but only normal-race hits spawn
	/// obstacles. Bomb bullets convert the target slot even while paused. Other hits are dropped
	/// during Pause and Award.
	/// </summary>
	void BulletHitHandle (BulletItem item, PopSlotUnit slot)
	{
		if (phase == FightPhaseType.Over) {
			if (item.race == ActorRaceType.Normal) {
				float value = redArmy.data.attribute.GetBasic (AttributeType.grid_fighters);
				popGroup.SpawnMobileObstacles (value, slot, item.effects, item.skill, false);
			} else {
				enemyItem.PlayState (FSMStateType.Hurt);
			}
			return;
		}
		if (item.isBomb) {
			PopSpecialInfo effectInfo = ConfigContext.Instance.proxy.popEffect.GetInfo (item.race, 1);
			ChangeToBomb (slot, effectInfo, effectInfo.randomShape, true);
		} else {
			if (phase == FightPhaseType.Pause || phase == FightPhaseType.Award) {
				return;
			}
			if (item.race == ActorRaceType.Normal) {
				defender.DOFade (0, 0.5f);
				float value = redArmy.data.attribute.GetBasic (AttributeType.grid_fighters);
				popGroup.SpawnMobileObstacles (value, slot, item.effects, item.skill, true);
				CheckSlotsState ();
			} else {
				if (enemyItem != null && !isSettlement && item.isAudio) {
					enemyItem.PlayState (FSMStateType.Hurt);
				}
				// A landed race hit resets the combo timer, which keeps the combo alive.
				caromTime = 0;
				if (item.isEnergy)
					UpdateEnergy (item.race);
			}
		}
	}
	
	/// <summary>
	/// Releasing the armed item's button disarms it; releasing another button switches to that
	/// item. Otherwise only releases in Fighting or Award select an item, and never while
	/// an energy prop is pending, so a release while a used item's board refills is ignored.
	/// </summary>
	void ClickItemHandler (IconButton button, bool press)
	{
		if (!press && phase == FightPhaseType.UseItem && usingProp != null) {
			if (usingProp.ID == button.id) {
				DestroyItem ();
				CheckSlotsState ();
				SwitchState (FightPhaseType.Fighting);
			} else {
				SelectProp (button.id);
			}
			return;
		}
		if (phase != FightPhaseType.Fighting && phase != FightPhaseType.Award) {
			return;
		}
		if (press || button.id < 1 || isEnergy) {
			return;
		}
		SelectProp (button.id);
	}

	void Action_HttpState (object data)
	{
		ZLog.Log ("Action_HttpState..." + data);
		ZLoadingController.Instance.loading = false;
		HttpStateType type = (HttpStateType)(int)data;
		if (type == HttpStateType.Success) {
			return;
		}
		AlertTipWindow window = Alert.ShowWindow<AlertTipWindow> ();
		string content = LogicUtil.GetHttpStateTip (type);
		string title = ZLanguageManager.GetException ("Alert.Network.Titile");
		window.UpdateInfo (title, content, TryNetworkHandle, CloseHandle, type);
	}

	protected virtual void CustomNotifyHandler (bool data)
	{
	}
	
	void TryNetworkHandle (object data)
	{
		Alert.Close ();
		HttpStateType type = (HttpStateType)(int)data;
		if (type == HttpStateType.NoWWW) {
			ZWWWController.AutoLoad ();
		} else {
			SendResult ();
		}
	}
	
	void CloseHandle (object data)
	{
		Alert.Close ();
		ZUIController.HidePanel<PopFightPanel> ();
		ZUIController.DisplayPanel<WorldPanel> ();
	}
	
	/// <summary>
	/// A null result stops the coroutines but still refreshes props. During the guide the result
	/// panel is skipped and the world panel is shown.
	/// </summary>
	void Action_AwardResult (object data)
	{
		GameSession.Instance.messager.prop.GetAllProps ();
		StopAllCoroutines ();
		if (data == null) {
			return;
		}
		BattleAwardDetail detail = (BattleAwardDetail)data;
		StopMusic ();
		if (detail.star > 0) {
			PlayEffect (FightPhaseType.Win);
		} else {
			PlayEffect (FightPhaseType.Failed);
		}
		maskBox.SetActive (false);
		propBox.gameObject.SetActive (false);
		if (GuideController.Instance.isComplete) {
			WindowInfo info = new WindowInfo();
			info.param1 = new Vector2{ x = score,y = Mathf.RoundToInt (Time.realtimeSinceStartup - fightTime)};
			info.param2 = goalGroup.GetSettlements ();
			ZUIController.DisplayPanel<PopResultPanel> (info);
		} else {
			ZUIController.HidePanel<PopFightPanel>();
			ZUIController.DisplayPanel<WorldPanel>();
		}
	}

	private void Action_AttackIsland (object data)
	{
		ZUIController.HidePanel<PopResultPanel> ();
		ZLoadingController.Instance.loading = false;
		StopAllCoroutines ();
		StartCoroutine (InspectorRestart ());
	}

	void Action_MenuUpdate (object data)
	{
		CheckProps ();
		UpdateProps ();
	}

	protected virtual void Action_GuideOver (object data)
	{
		tipPause = false;
	}

	/// <summary>
	/// Runs after a prop purchase or use completes. Cost counters reset to zero and totals are
	/// reloaded from the pack. If an item was waiting to be bought, it is triggered now.
	/// </summary>
	void Action_UpdateProps (object data)
	{
		if (phase != FightPhaseType.UseItem) {
			return;
		}
		RoleModel owner = GameSession.Instance.account.owner;
		buyItemGroup.Disappear ();
		for (int i = 0; i < items.Length; i++) {
			items [i].costNumber = 0;
			items [i].totalNumber = owner.pack.GetCountInPack (items [i].id);
		}
		if (usingProp != null && usingProp.ID > 0) {
			PopItemTypeEnum type = (PopItemTypeEnum)(int)usingProp.attribute.GetBasic (AttributeType.PopItem_TriggerType);
			TriggerProp (type);
			UpdateProps ();
		} else {
			UpdateProps ();
			SwitchState (FightPhaseType.Fighting);
		}
	}
	
	void Action_TriggerSkill (FightSkillModel skill)
	{
		if (skill == null || phase != FightPhaseType.Fighting) {
			return;
		}
		defender.DOFade (1f, 0.5f);
		List<PopSlotUnit> aims = popGroup.GetObstacleAims (skill);
		if (aims == null) {
			return;
		}
		StartCoroutine (InspectorSkills (skill, aims));
	}

	void Action_UpdateGoals (object data)
	{
		goalGroup.UpdateGoal ((PopGoalTypeEnum)(int)data, 1);
	}

	/// <summary>
	/// Waits one frame between creating slots, binding them and loading, so each step sees the
	/// previous step's objects.
	/// </summary>
	IEnumerator InitSlotsDelay ()
	{
		popGroup.effectPoint = effectPoint;
		goalGroup.effectBox = effectPoint;
		yield return null;
		popGroup.CreateSlots ();
		yield return null;
		popGroup.BindSlots ();
		yield return null;
		SwitchState (FightPhaseType.Init);
		Appear ();
	}
	
	protected IEnumerator InspectorSkills (FightSkillModel skill, List<PopSlotUnit> aims)
	{
		int count = 0;
		while (count < aims.Count) {
			TriggerSkill (skill, aims [count], 
				defender.rectTransform.position, 
				aims [count].worldPosition,
				false, 0, false, false, 0, ActorRaceType.Normal);
			count++;
			yield return null;
		}
	}
	
	IEnumerator InspectorRestart ()
	{
		GameSession.Instance.fightProxy.UpdateArmys (nodeID);
		yield return null;
		Clear ();
		yield return null;
		Appear ();
	}
	
	IEnumerator InspectorResort ()
	{
		yield return new WaitForSeconds (0.3f);
		popGroup.ResortCells (0.5f);
		yield return new WaitForSeconds (0.5f);
		popGroup.SwitchParents (false);
		yield return null;
		DestroyItem ();
		SwitchState (FightPhaseType.Fighting);
		TriggerItemAfter ();
		CheckSlotsState ();
	}
	
	/// <summary>
	/// Loads the battle step by step over several frames, moving the loading bar from 0 to 1. The
	/// order matters: armies must be spawned before their data is read, terrain is placed before
	/// fixed obstacles, and cells fill only the slots still free after that.
	/// </summary>
	protected IEnumerator InspectorInit ()
	{
		popGroup.Appear ();
		AccountModel account = GameSession.Instance.account;
		redArmy.Spawn (account.owner.UID, TeamType.Red);
		blueArmy.Spawn (GameSession.Instance.fightProxy.oppoentArmy, TeamType.Blue);
		yield return null;
		for (int i = 0; i < items.Length; i++) {
			items[i].Clear ();
		}
		loadingComp.UpdateAmount (0.05f);
		yield return null;
		RoleModel role = GameSession.Instance.account.owner;
		energyComp.UpdateAmount (0);
		energyComp.PlayState (AnimationButton.ButtonState.Idle);
		maskBox.SetActive (false);
		UpdateDamage (0);
		loadingComp.UpdateAmount (0.1f);
		yield return null;
		int maxSlot = popGroup.allSlots.Count;
		nodeID = role.territory.conquerIsland;
		WorldNodeModel nodeModel = role.territory.GetNode (nodeID);
		PopEffectModel popModel = ConfigContext.Instance.proxy.popEffect;
		SkillAttributeModel terrainSkill = ConfigContext.Instance.GetSkillAttribute (popModel.terrainSkill);
		string terrainPath = string.Empty;
		Dictionary<int, AttributeType> terrainSlots = null;
		PopLevelInfo levelInfo = GameSession.Instance.fightProxy.popLevel;
		popGroup.UpdateUsableRaces (levelInfo.races);
		terrainPath = levelInfo.assetPath;
		NPCSkinInfo info = new NPCSkinInfo ();
		int[] defaultRaces = null;
		// Replaying an island already won outside FB mode uses the enemy army's terrain count,
		// skills and grade. Otherwise the level defaults are used, including the preset races.
		if (nodeModel.pveWin && ! GameSession.Instance.fightProxy.isFB) {
			int terrainNum = (int)blueArmy.data.attribute.GetBasic (AttributeType.Army_AttributeMin);
			terrainSlots = levelInfo.GetTerrainSlots (terrainNum);
			defaultRaces = null;
			info = ConfigContext.Instance.proxy.npcSkin.GetSkinInfo (blueArmy.data.sex, blueArmy.data.typeID, blueArmy.data.grade);
			titleLabel.text = ZLanguageManager.GetPopupwin ("PopCell.Title.Label", blueArmy.data.name, blueArmy.data.grade);
		} else {
			terrainSlots = levelInfo.GetTerrainSlots ();
			defaultRaces = levelInfo.GetDefaultRaces ();
			info = ConfigContext.Instance.proxy.npcSkin.GetSkinInfo (blueArmy.data.sex, blueArmy.data.typeID, 0);
			titleLabel.text = ZLanguageManager.GetPopupwin ("PopCell.Title.Name", blueArmy.data.name);
		}
		loadingComp.UpdateAmount (0.2f);
		if (terrainComp != null) {
			ZAssetController.Instance.DeActivateAsset (terrainComp.mTransform);
		}
		yield return null;
		loadingComp.UpdateAmount (0.25f);
		if (!string.IsNullOrEmpty (terrainPath)) {
			terrainComp = ZAssetController.Instance.ActivateAsset<WorldBGComponent> (terrainPath, terrainBox);
		}
		yield return null;
		if (enemyItem != null) {
			enemyItem.Dispose ();
		}
		yield return null;
		enemyItem = ZAssetController.Instance.ActivateAsset<PopStateItem> (info.asset, enemyParent);
		enemyItem.mTransform.localPosition = Vector3.zero;
		enemyItem.effects = ConfigContext.Instance.GetAbilityEffect (info.effects);
		enemyItem.mTransform.SetAsFirstSibling ();
		enemyItem.PlayState (FSMStateType.Idle);
		loadingComp.UpdateAmount (0.3f);
		yield return null;
		// Slots are processed four per frame to spread the load. Example: 40 slots take 10 frames,
		// moving the bar from 0.3 to 0.4.
		int limitColumn = 4;
		int count = 0;
		while (count < maxSlot) {
			for (int j = 0; j < limitColumn; j ++) {
				int index = count + j;
				// terrainSlots keys are slot indices, so indices past maxSlot in the last batch
				// are never looked up in allSlots.
				if (terrainSlots.ContainsKey (index)) {
					PopSlotUnit slot = popGroup.allSlots [index];
					popGroup.SpawnTerrain (terrainSkill, terrainSlots [index], slot);
				}
			}
			count += limitColumn;
			loadingComp.UpdateAmount (0.3f + (float)count / (float)maxSlot * 0.1f);
			yield return null;
		}
		loadingComp.UpdateAmount (0.4f);
		if (nodeModel.pveWin && !GameSession.Instance.fightProxy.isFB) {
			popGroup.SpawnFixedObstacles (blueArmy.data.GetArmySkills (), levelInfo, ClickSlotHandle);
		} else {
			popGroup.SpawnFixedObstacles (levelInfo.terrain, ClickSlotHandle);
		}
		yield return null;
		loadingComp.UpdateAmount (0.5f);
		Dictionary<int, AbilityEffectModel> raceEffects = popGroup.GetRaceEffects ();
		count = 0;
		while (count < maxSlot) {
			for (int j = 0; j < limitColumn; j ++) {
				int index = count + j;
				if (index >= maxSlot) {
					continue;
				}
				PopSlotUnit slot = popGroup.allSlots [index];
				if (slot.isActiveable && !slot.isSpawn) {
					ActorRaceType race = ActorRaceType.Normal;
					if (defaultRaces != null && index < defaultRaces.Length) {
						// Preset race values of 6 or more are ignored. Those slots, and races with
						// no effect entry, get a random usable race.
						if (defaultRaces [index] < 6) {
							race = (ActorRaceType)defaultRaces [index];
						}
					}
					if (race == ActorRaceType.Normal || !raceEffects.ContainsKey ((int)race)) {
						race = popGroup.randomRace;
					}
					// The random race is expected to have an entry in raceEffects; the indexer
					// throws otherwise.
					popGroup.SpawnCell (race, slot, raceEffects [(int)race], ClickSlotHandle);
				}
			}
			count += limitColumn;
			loadingComp.UpdateAmount (0.5f + (float)count / (float)maxSlot * 0.45f);
			yield return null;
		}
		yield return new WaitForSeconds (0.8f);
		CheckProps ();
		UpdateProps ();
		loadingComp.UpdateAmount (1);
		yield return null;
		loadingComp.UnShow ();
		StartCoroutine (InspectorReady ());
	}

	protected virtual IEnumerator InspectorReady ()
	{
		yield return null;
	}
	
	protected virtual IEnumerator InspectorHappyTime ()
	{
		while (phase == FightPhaseType.UsingAssistant) {
			yield return null;
		}
		PlayEffect (FightPhaseType.Performance);
		SwitchState (FightPhaseType.Performance);
		yield return new WaitForSeconds (1.5f);
		CheckPerformance ();
	}
	
	/// <summary>
	/// Fires one group of matched cells in order, waiting popInterval between cells. The combo
	/// counter only grows while the same race is fired again; a different race resets it to zero
	/// before the increment, so the first shot of a new race counts as 1.
	/// </summary>
	protected virtual IEnumerator InspectorFire (ActorRaceType race, List<PopSlotUnit> similars,bool carom)
	{
		if (phase != FightPhaseType.Performance) {
			SwitchState (FightPhaseType.UsingAssistant);
		}
		int length = similars.Count;
		SkillAttributeModel defSkill = popGroup.GetCommonSkill (race);
		if (race != caromRace) {
			caromRace = race;
			caromCounter = 0;
		}
		int index = 0;
		caromTime = 0;
		caromCounter ++;
		long offset = 0;
		PopEffectModel popModel = ConfigContext.Instance.proxy.popEffect;
		while (index < length) {
			PopSlotUnit slot = similars [index];
			// When the combo count reaches the configured caromNumber, the first cell of the group
			// becomes a bomb instead of firing, and the combo restarts from zero.
			if (index == 0 && caromCounter >= popModel.caromNumber) {
				PopSpecialInfo info = popModel.GetInfo (race, 0);
				ChangeToBomb (slot, info, info.randomShape, true);
				caromCounter = 0;
			} else {
				// num is the 1-based position in the group. The cell whose position equals the
				// configured special count becomes a bomb, so only groups at least that long
				// produce one. Position 1 never does.
				int num = index + 1;
				PopSpecialInfo specInfo = popModel.GetInfo (race, num);
				if (num > 1 && num == specInfo.count && specInfo.skill > 0) {
					// A bomb cell deals no damage, so offset is cleared and UpdateDamage is not
					// reached for this cell.
					offset = 0;
					ChangeToBomb (slot, specInfo, specInfo.randomShape, true);
				} else {
					Vector3 toPos = popGroup.GetPosition (hitPoint);
					offset = CalculateDamage (defSkill, null, caromCounter, num, race);
					TriggerSkill (defSkill, slot, slot.worldPosition, toPos, false, offset, true, false, caromCounter, race);
					// Energy shots fly only while the energy button is visible, which CheckProps
					// ties to the Battle_Energy menu.
					if (energyComp.isActiveAndEnabled) {
						SkillAttributeModel energySkill = popGroup.GetEnergySkill (race);
						TriggerSkill (energySkill, slot, slot.worldPosition, energyComp.mTransform.position, false, 0, true, false, 0, race);
					}
					popGroup.ShowDamage (race, (int)offset, slot.position);
					slot.UnShow ();
					UpdateDamage (offset);
				}
			}
			index ++;
			// Every fired cell is counted, including cells turned into bombs.
			popGroup.deadSoldiers ++;
			yield return new WaitForSeconds (popInterval);
		}
		// The board is refilled only after the last cell has fired, and InspectorReplenish returns
		// the phase to Fighting or Performance.
		CheckReplenish ();
	}
	
	/// <summary>
	/// Applies the armed item to the tapped slot after a 0.5 s effect. Pack items are charged here,
	/// while energy items only clear the energy flag.
	/// </summary>
	protected IEnumerator InspectorUseItem (PopSlotUnit slot)
	{
		PopItemTypeEnum type = (PopItemTypeEnum)(int)usingProp.attribute.GetBasic (AttributeType.PopItem_TriggerType);
		AbilityEffectModel effectModel = ConfigContext.Instance.GetAbilityEffect (usingProp.effects);
		ZEffectBase effect = GameObjectUtil.PlayEffect (effectModel.GetEffectByState (FSMStateType.Spawn), effectPoint);
		if (effect != null) {
			effect.mTransform.position = slot.worldPosition;
		}
		UpdateAlarm (itemAlarmImage, false);
		yield return new WaitForSeconds (0.5f);
		if (!isEnergy) {
			PopItemDetail model = GetPopItem (usingProp.ID);
			if (model != null) {
				model.AddOneCost ();
			}
			GameSession.Instance.messager.prop.UseProp (usingProp.ID);
		} else {
			isEnergy = false;
		}
		// Hammer and Filling remove the slot and refill the board. Bomb fires every cell of that
		// race without counting toward combo-triggered bombs.
		if (type == PopItemTypeEnum.Hammer || type == PopItemTypeEnum.Filling) {
			slot.Destroy ();
			DestroyItem ();
			CheckReplenish ();
		} else if (type == PopItemTypeEnum.MagicStick) {
			PopSpecialInfo speInfo = ConfigContext.Instance.proxy.popEffect.GetInfo (slot.race, 1);
			ChangeToBomb (slot, speInfo, speInfo.randomShape, false);
			DestroyItem ();
			SwitchState (FightPhaseType.Fighting);
		} else if (type == PopItemTypeEnum.Assimilate) {
			List<PopSlotUnit> list = popGroup.GetSlots (slot, PopShapeEnum.X3);
			ActorRaceType race = slot.race;
			for (int i = 0; i < list.Count; i++) {
				if (list [i] != slot) {
					list [i].ChangeRace (race);
				}
			}
			DestroyItem ();
			SwitchState (FightPhaseType.Fighting);
		} else if (type == PopItemTypeEnum.Bomb) {
			ActorRaceType race = slot.race;
			List<PopSlotUnit> list = popGroup.GetSlots (race);
			DestroyItem ();
			StartCoroutine (InspectorFire (race, list,false));
		} else if (type == PopItemTypeEnum.Discolor) {
			ActorRaceType race = popGroup.GetRandomRace (slot.race);
			// A race chosen on the race bar overrides the random race, and the bar is then hidden
			// again.
			if (selectedRaceBtn != null) {
				race = (ActorRaceType)selectedRaceBtn.id;
				selectedRaceBtn.icon.sprite = ZIconController.Instance.GetRaceSprite (race, ZSpriteState.Normal);
				selectedRaceBtn.PlayState (AnimationButton.ButtonState.Idle);
				selectedRaceBtn = null;
			}
			propBox.DOLocalMoveY (0, 0.2f);
			raceBox.DOLocalMoveY (-150, 0.2f);
			slot.ChangeRace (race);
			DestroyItem ();
			SwitchState (FightPhaseType.Fighting);

		}
		TriggerItemAfter ();
	}
	
	protected virtual IEnumerator InspectorReplenish ()
	{
		popGroup.AutoReplenish (ClickSlotHandle);
		while (popGroup.isTweening) {
			yield return null;
		}
		if (phase == FightPhaseType.Performance) {
			CheckPerformance ();
		} else if (phase != FightPhaseType.Over) {
			SwitchState (FightPhaseType.Fighting);
			if (GuideController.Instance.isComplete) {
				CheckSlotsState ();
			}
		}
	}

	/// <summary>
	/// A win always reports at least one star, even if no star goals were met.
	/// </summary>
	public void SendResult ()
	{
		int star = goalGroup.star;
		if (isWin && star < 1) {
			star = 1;
		}
		GameSession.Instance.messager.world.TryBattleOver (isWin, nodeID, GameSession.Instance.fightProxy.isFB, star,score);
	}
	
	/// <summary>
	/// Repeated requests for the current phase are ignored, so the side effects below run only on a
	/// real change. Entering Init clears nodeID, which InspectorInit sets again.
	/// </summary>
	protected void SwitchState (FightPhaseType state)
	{
		if (phase == state) {
			return;
		}
		phase = state;
		if (phase == FightPhaseType.Init) {
			pauseButton.SetActive (false);
			maskBox.SetActive (false);
			isSettlement = false;
			nodeID = 0;
			tipPause = true;
		} else if (phase == FightPhaseType.Fighting) {
			tipPause = false;
			blueArmy.Play ();
			maskBox.SetActive (false);
			pauseButton.SetActive (true);
		} else if (phase == FightPhaseType.UsingAssistant) {
			tipPause = true;
		} else if (phase == FightPhaseType.Pause) {
			tipPause = true;
			blueArmy.Pause ();
			maskBox.SetActive (true);
		} else if (phase == FightPhaseType.Over) {
			tipPause = true;
			pauseButton.SetActive (false);
		} else if (phase == FightPhaseType.Performance) {
			tipPause = true;
			pauseButton.SetActive (false);
		} else if (phase == FightPhaseType.Award) {
			pauseButton.SetActive (false);
			tipPause = true;
		} else if (phase == FightPhaseType.UseItem) {
			pauseButton.SetActive (false);
			tipPause = true;
			tipCounter = 0;
			TriggerItemBefore ();
		} else if (phase == FightPhaseType.PropSelite) {
			tipPause = true;
			tipCounter = 0;
			pauseButton.SetActive (false);
		}
	}

	protected virtual void CheckProps ()
	{
		for (int i = 0; i < items.Length; i++) {
			items[i].Clear ();
		}
		RoleModel role = GameSession.Instance.account.owner;
		bool battleIten = role.funMenus.Contains (MenuFunctionType.Prop);
		if (role.funMenus.Contains (MenuFunctionType.Energy)) {
			energyComp.Show ();
		} else {
			energyComp.UnShow ();
		}
		if (battleIten) {
			List<GiftInfo> infos = redArmy.data.fightProps;
			Sprite sprite = ZIconController.Instance.GetAttributeSprite (AttributeType.Item_Count, ZSpriteState.Disabled);
			for (int i = 0; i < infos.Count; i ++) {
				if (i < items.Length) {
					GiftInfo info = infos [i];
					PropAttributeModel prop = ConfigContext.Instance.GetPropAttribute (info.id);
					if (prop != null) {
						PopItemTypeEnum type = (PopItemTypeEnum)(int)prop.attribute.GetBasic (AttributeType.PopItem_TriggerType);
						items [i].UpdateInfo (info.id, prop.templet, type, ZAssetController.Instance.GetSprite (prop.spritePath), info.number);
					} else {
						items [i].UpdateInfo (0, 0, PopItemTypeEnum.Unknow, sprite, 0);
					}
				}
			}
		} else {
			Sprite sprite = ZIconController.Instance.GetAttributeSprite (AttributeType.Item_Count, ZSpriteState.Disabled);
			for (int i = 0; i < items.Length; i++) {
				items [i].UpdateInfo (0, 0, PopItemTypeEnum.Unknow, sprite,0);
			}
		}
	}

	/// <summary>
	/// Item use needs network. With no stock left, the buy dialog opens with the item armed as
	/// usingProp, and Action_UpdateProps triggers it after the purchase.
	/// </summary>
	public void SelectProp (long prop)
	{
		if (!GameSession.Instance.messager.prop.HasNetwork ()) {
			AlertTipWindow window = Alert.ShowWindow<AlertTipWindow> ();
			window.UpdateInfo (ZLanguageManager.GetException ("Alert.Network.Titile"), ZLanguageManager.GetException ("Alert.Http.Prop"));
			return;
		}
		PopItemDetail item = null;
		for (int i = 0; i < items.Length; i ++) {
			if (items[i].id == prop) {
				item = items[i];
				break;
			}
		}
		if (item == null) {
			return;
		}
		if (item.surplus == 0) {
			buyItemGroup.Appear ();
			buyItemGroup.UpdateInfo (item.id);
			usingProp = ConfigContext.Instance.GetPropAttribute (item.id);
			SwitchState (FightPhaseType.UseItem);
			return;
		}
		buyItemGroup.Disappear ();
		usingProp = ConfigContext.Instance.GetPropAttribute (item.id);
		PopItemDetail popModel = GetPopItem (item.id);
		PlatformController.Instance.UpdateBehaviour (DPBehaviourType.Prop_Use, item.id + string.Empty);
		TriggerProp (popModel.type);
	}

	/// <summary>
	/// Applies a prop by type. AddTime and AddSoldiers take effect at once. Targeted types arm the
	/// board and wait for a tap. Resort reshuffles. Returns false for Unknow, for unlisted types,
	/// or when no cell is a valid target.
	/// </summary>
	protected bool TriggerProp (PopItemTypeEnum type)
	{
		if (type == PopItemTypeEnum.Unknow) {
			return false;
		}
		SwitchState (FightPhaseType.UseItem);
		PopItemDetail item = GetPopItem (type);
		PropAttributeModel usedProp = null;
		AbilityEffectModel effectModel = null;
		Vector3 pos = Vector3.zero;
		long propId = 0;
		if (type == PopItemTypeEnum.AddTime || type == PopItemTypeEnum.AddSoldiers) {
			blueArmy.Play ();
			PlayEffect (FightPhaseType.Fighting);
			popGroup.UpdateCellState (true);
			StoreItemInfo buyInfo = new StoreItemInfo ();
			if (type == PopItemTypeEnum.AddTime) {
				buyInfo = ConfigContext.Instance.proxy.store.GetPropByGainType (AttributeType.Prop_PopTime_Plus);
			} else if (type == PopItemTypeEnum.AddSoldiers) {
				buyInfo = ConfigContext.Instance.proxy.store.GetPropByGainType (AttributeType.Prop_Army_Plus); 
			}
			int value = 0;
			if (isEnergy) {
				usedProp = usingProp;
			} else if (item != null) {
				usedProp = ConfigContext.Instance.GetPropAttribute (item.id);
				item.AddOneCost ();
			} else {
				usedProp = ConfigContext.Instance.GetPropAttribute (buyInfo.prop);
				buyNumber ++;
			}
			if (usedProp != null) {
				if (type == PopItemTypeEnum.AddSoldiers) {
					value = (int)usedProp.attribute.GetBasic (AttributeType.Prop_Army_Plus);
				} else  if (type == PopItemTypeEnum.AddTime) {
					value = (int)usedProp.attribute.GetBasic (AttributeType.Prop_PopTime_Plus);
				}
				AddBattleNumber (value, type);
				if (!isEnergy) {
					GameSession.Instance.messager.prop.UseProp (usedProp.ID);
				}
				isEnergy = false;
			} else {
				ZLog.Warning ("Can not find the prop!!!!");
			}
			DestroyItem ();
			TriggerItemAfter ();
			SwitchState (FightPhaseType.Fighting);
			return true;
		} else if (type == PopItemTypeEnum.Hammer || type == PopItemTypeEnum.MagicStick || 
			type == PopItemTypeEnum.Filling || type == PopItemTypeEnum.Assimilate ||
			type == PopItemTypeEnum.Discolor || type == PopItemTypeEnum.Bomb) {
			if (type == PopItemTypeEnum.Discolor) {
				popGroup.HighlightCells (PopItemTypeEnum.Unknow, true);
			} else {
				bool highlight = popGroup.HighlightCells (type, false);
				if (!highlight) {
					Alert.ShowTip (ZLanguageManager.GetException ("Alert.Item.NoTarget"));
					DestroyItem ();
					return false;
				}
			}
			UpdateAlarm (itemAlarmImage, true);
			if (!isEnergy) {
				propId = item.id;
				item.button.selected = true;
				item.button.icon.rectTransform.DOPunchPosition (new Vector3 (0, 10, 0), 0.5f);
				pos = item.button.transform.position;
			} else {
				propId = energyComp.id;
				pos = energyComp.mTransform.position;
			}
		} else if (type == PopItemTypeEnum.Resort) {
			StartCoroutine (InspectorResort ());
			pos = popGroup.backBox.position;
			if (!isEnergy && item != null) {
				propId = item.id;
				item.AddOneCost ();
				GameSession.Instance.messager.prop.UseProp (item.id);
			} else {
				propId = usingProp.ID;
			}
			isEnergy = false;
		} else {
			return false;
		}
		usedProp = ConfigContext.Instance.GetPropAttribute (propId);
		if (usedProp != null) {
			effectModel = ConfigContext.Instance.GetAbilityEffect (usedProp.effects);
		}
		if (effectModel != null) {
			ZEffectBase effect = GameObjectUtil.PlayEffect (effectModel.GetEffectByState (FSMStateType.Lifting), effectPoint);
			if (effect != null) {
				effect.mTransform.position = pos;
			}
		}
		return true;
	}

	protected void UpdateProps ()
	{
		for (int i = 0; i < items.Length; i++) {
			items [i].UpdateInfo ();
		}
	}
	
	protected virtual void CheckPerformance ()
	{
	}
	
	/// <summary>
	/// Turns a slot into a bomb. Single-shape bombs take their count from config; other shapes take
	/// the current combo count. Each counts toward a different goal. Fails for inactive slots or
	/// unknown skills.
	/// </summary>
	bool ChangeToBomb (PopSlotUnit slot, PopSpecialInfo info, PopShapeEnum shape, bool around)
	{
		if (slot == null || !slot.isActiveable) {
			return false;
		}
		SkillAttributeModel skill = ConfigContext.Instance.GetSkillAttribute (info.skill);
		if (skill == null) {
			return false;
		}
		AbilityEffectModel abilityModel = ConfigContext.Instance.GetAbilityEffect (skill.effects);
		if (shape == PopShapeEnum.Single) {
			slot.SpawnBomb (info.skill, info.count, abilityModel, shape);
			goalGroup.UpdateGoal (PopGoalTypeEnum.Bomb_Race, 1);
		} else {
			slot.SpawnBomb (info.skill, caromCounter, abilityModel, shape);
			goalGroup.UpdateGoal (PopGoalTypeEnum.Bomb_Shape, 1);
		}
		if (around) {
			slot.CheckAroundObstacle ();
		}
		return true;
	}

	protected void TriggerSkill (SkillAttributeModel skill, PopSlotUnit slot, Vector3 emitPos, Vector3 aimPos, bool bomb, long damage, 
	                             bool energy, bool clip, int num, ActorRaceType race)
	{
		if (skill == null) {
			return;
		}
		AbilityEffectModel effect = ConfigContext.Instance.GetAbilityEffect (skill.effects);
		if (effect == null) {
			return;
		}
		BulletItem item = ZAssetController.Instance.ActivateAsset<BulletItem> (effectPoint);
		item.AddListener (BulletHitHandle);
		item.effects = effect;
		item.effectPoint = effectPoint;
		item.isBomb = bomb;
		item.isEnergy = energy;
		item.isAudio = clip;
		item.UpdateInfo (slot, emitPos, aimPos, skill, damage, num, race);
	}
	
	/// <summary>
	/// The blink runs 100 yoyo loops of 0.5 s, about 50 s. Hiding kills the tween and restores full
	/// alpha so the next show starts visible.
	/// </summary>
	protected void UpdateAlarm (Image image, bool show)
	{
		if (show) {
			image.gameObject.SetActive (true);
			image.DOFade (0, 0.5f).SetLoops (100, LoopType.Yoyo);
		} else {
			image.DOKill ();
			image.color = new Color (image.color.r, image.color.g, image.color.b, 1);
			image.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Disarms the current item and clears highlights. It does nothing when no item is armed, so it
	/// is safe to call repeatedly.
	/// </summary>
	protected void DestroyItem ()
	{
		if (usingProp != null && usingProp.ID > 0) {
			PopItemTypeEnum type = (PopItemTypeEnum)(int)usingProp.attribute.GetBasic (AttributeType.PopItem_TriggerType);
			popGroup.HighlightCells (PopItemTypeEnum.Unknow, false);
			UpdateAlarm (itemAlarmImage, false);
			buyItemGroup.Disappear ();
			PopItemDetail item = GetPopItem (type);
			if (item != null) {
				item.button.selected = false;
			}
			usingProp = null;
			UpdateProps ();
		}
	}

	protected PopItemDetail GetPopItem (long id)
	{
		for (int i = 0; i < items.Length; i++) {
			if (items [i].id == id) {
				return items [i];
			}
		}
		return null;
	}

	protected PopItemDetail GetPopItem (PopItemTypeEnum type)
	{
		for (int i = 0; i < items.Length; i++) {
			if (items [i].type == type)
				return items [i];
		}
		return null;
	}
	
	/// <summary>
	/// Damage for one shot: attack is a fifth of the army attack plus the race-specific attack,
	/// passed with defense, combo count and group position to AlgorithmUtil. Example: grid_fighters
	/// 500 and race attack 40 give an attack of 140. Any result below 1 is replaced by a random
	/// value from 1 to 9, so a shot never deals zero damage.
	/// </summary>
	protected long CalculateDamage (SkillAttributeModel skill, SkillAttributeModel addSkill, int carom, int number, ActorRaceType race)
	{
		if (redArmy.data == null || blueArmy.data == null) {
			return 0;
		}
		float attack = redArmy.data.attribute.GetBasic (AttributeType.grid_fighters) * 0.2f + 
			redArmy.data.GetRaceAttack (race);
		float defend = blueArmy.data.attribute.GetBasic (AttributeType.Army_Defense);
		// This writes the skill's Army_Defense value into the enemy data before the damage call,
		// so the defending army's stored attribute changes on every call that passes a skill.
		if (skill != null) {
			float addDefend = skill.actAttribute.GetBasic (AttributeType.Army_Defense);
			blueArmy.data.UpdateAttribute (AttributeType.Army_Defense, addDefend);
		}
		long damage = AlgorithmUtil.CalculateDamage (redArmy.data.attribute, attack, defend, skill, addSkill,
		                                              carom, caromAddDamage, number, numberAddDamage);
		// Random.Range with int bounds excludes the upper bound, so this yields 1 to 9.
		if (damage < 1) {
			return UnityEngine.Random.Range (1, 10);
		}
		return damage;
	}
	
	public float PlayEffect (FightPhaseType state)
	{
		PopPhaseInfo phaseInfo = ConfigContext.Instance.proxy.popEffect.GetPhaseInfo (state);
		if (state == FightPhaseType.Init) {
			PlayMusic ();
		}
		if (phaseInfo.effect > 0) {
			GameObjectUtil.PlayEffect (phaseInfo.effect, effectPoint);
		}
		if (phaseInfo.audio > 0) {
			ZAudioManager.PlaySound (phaseInfo.audio, popGroup.gameObject);
		}
		return phaseInfo.delay;
	}
	
	/// <summary>
	/// Energy fills toward 100 from the energy skill of each hit race. Below 100 the bar shows
	/// energy/100, for example 35 shows 0.35. On reaching 100 a random prop is picked from the
	/// level's energyProps, but only if none is held yet (id &lt; 1). Energy is not capped, so it
	/// can pass 100 until it is spent.
	/// </summary>
	public void UpdateEnergy (ActorRaceType race)
	{
		if (!energyComp.isActiveAndEnabled && energy > 100) {
			return;
		}
		SkillAttributeModel skill = popGroup.GetEnergySkill (race);
		energy += skill.actAttribute.GetBasic (AttributeType.Popcell_Energy_Plus);
		if (energy < 100) {
			energyComp.UpdateAmount (energy / 100);
		} else if (energyComp.id < 1) {
			energyComp.UpdateAmount (1.0f);
			PopLevelInfo levelInfo = GameSession.Instance.fightProxy.popLevel;
			long[] energyProps = levelInfo.energyProps;
			if (energyProps == null) {
				return;
			}
			List<PropAttributeModel> Props = new List<PropAttributeModel>();
			for(int i = 0;i < energyProps.Length;i ++)
			{
				PropAttributeModel _prop = ConfigContext.Instance.GetPropAttribute(energyProps[i]);
				Props.Add(_prop);
			}
			if(Props.Count < 1)
			{
				ZLog.Warning("not find prop!!!!!");
				return;
			}
			// Int Random.Range excludes the upper bound, so this is always a valid index into
			// Props.
			int random = UnityEngine.Random.Range(0,Props.Count);
			PropAttributeModel prop = Props[random];
			Sprite energySprite = ZAssetController.Instance.GetSprite (prop.spritePath);
			energyComp.id = prop.ID;
			energyComp.UpdateIcon (energySprite);
		}
	}
	
	/// <summary>
	/// Damage is applied as a negative HP change cast to int, so values above int range wrap.
	/// Reaching zero HP ends the battle as a win.
	/// </summary>
	protected void UpdateDamage (long damage)
	{
		float amount = blueArmy.data.UpdateHP (-(int)damage);
		hpComp.AnimationAmout (amount);
		string str = "(" + Mathf.RoundToInt (amount * 100) + "%)";
		hpComp.UpdateTip (blueArmy.data.HP + "/" + blueArmy.data.maxHP + str);
		if (blueArmy.isDead) {
			BattleOver (true);
		}
	}
}
