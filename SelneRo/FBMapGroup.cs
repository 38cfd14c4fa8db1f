/*
 * Shows the levels and star reward buttons for the map entry selected by nodeID. UpdateLevels
 * takes the FB nodes of the world block for that entry's grade and fills each level card with an
 * NPC skin sprite, a node sprite and stars. Earned stars are summed for the progress bar, and each
 * reward button gets a gift key and an open or closed state. Clicking a level opens FightNodePanel
 * only for nodes IsSeizedBySelf accepts. Clicking an unclaimed reward opens FBAwardWindow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using SelneRo;
using SelneRo.IO.Manager;
using SelneRo.IO.Enum;
using SelneRo.IO.Model;

using ZStart.Core.Enum;
using ZStart.Core.Model;
using ZStart.Core.Util;
using ZStart.Core.Manager;
using ZStart.Core.Controller;

public class FBMapGroup : GameGroup {

	public FBLevelComponent[] levels;

	public AnimationButton[] awardButtons;

	public Slider progressSlider;

	/// <summary>
	/// Key passed to GetMapFBInfo, so it must be set before Appear.
	/// </summary>
	public int nodeID;

	protected override void Init ()
	{
		for (int i = 0; i < awardButtons.Length; i++) {
			awardButtons[i].AddListener(ClickAwardHandle);
		}

		for (int i = 0; i < levels.Length; i++) {
			levels[i].AddListener(ClickLevelHandle);
		}
	}

	public override void Appear ()
	{
		// base.Appear is not called here; Appear only refreshes the levels.
		UpdateLevels();
	}

	//点击关卡
	void ClickLevelHandle(FBLevelComponent comp)
	{
		TerritoryModel model = GameSession.Instance.account.owner.territory;
		if(!model.IsSeizedBySelf(comp.id))
			return ;

		// The shared fightProxy is flagged as FB before the fight panel is displayed.
		GameSession.Instance.fightProxy.isFB = true;

		ZUIController.DisplayPanel<FightNodePanel>(new WindowInfo(){id = comp.id});
	}

	//点击奖励
	void ClickAwardHandle(AnimationButton button)
	{
		MapFBInfo info = ConfigContext.Instance.GetMapFBInfo(nodeID);
		TerritoryModel territoryModel = GameSession.Instance.account.owner.territory;
		// Rewards already received return without opening a window.
		if(territoryModel.HasReceivedAward(info.grade,button.id))
			return ;

		FBAwardWindow window = Alert.ShowWindow<FBAwardWindow>();

		int totalStar = territoryModel.GetTotalStar(info.grade);//当前总星数
		List<GiftInfo> gifts = info.GetGifts(button.id);

		// The button id acts as the star threshold. For example, with id 9 and 7 total stars, the
		// window gets false; with 9 or more it gets true.
		if(totalStar < button.id)
		{
			window.UpdateInfo(info.grade ,button.id, gifts ,false);
		}else{
			window.UpdateInfo(info.grade ,button.id, gifts ,true);
		}
	}

	public void UpdateAwards()
	{
	}

	public void UpdateLevels()
	{
		MapFBInfo info = ConfigContext.Instance.GetMapFBInfo(nodeID);

		WorldBlockModel world = ConfigContext.Instance.proxy.world.GetBlock(info.grade); //mapblock
		TerritoryModel territoryModel = GameSession.Instance.account.owner.territory;

		List<WorldNodeModel> nodes = world.GetNodes(WorldNodeType.FB);
		// The count is clamped to both arrays, and level cards beyond it are left untouched.
		int length = Mathf.Min(nodes.Count,levels.Length);

		//星级图片
		Sprite starNormal = ZIconController.Instance.GetAttributeSprite(AttributeType.Head, ZSpriteState.open);
		Sprite starLess = ZIconController.Instance.GetAttributeSprite(AttributeType.Head, ZSpriteState.close);

		int currentStar = 0;
		for (int i = 0; i < length; i++) {
			FBLevelComponent comp = levels[i];
			WorldNodeModel node = nodes[i];
			WorldNodeModel enemy = territoryModel.GetNode(node.ID);
			NPCModel npc = ConfigContext.Instance.GetNPCModel(node.defaultNPC);
			NPCSkinInfo skin = ConfigContext.Instance.proxy.npcSkin.GetSkinInfo(3, npc.templet, 0);
			AttributeInfo attInfo = node.GetBufferAttribute();
			ActorRaceType race = node.GetBufferRace();
			Sprite hero = ZAssetController.Instance.GetSprite(skin.sprite);

			Sprite nodeSpr = null;
			// Owned nodes show the player's earned stars and add them to the total. Other nodes
			// show the node's own star value with a closed sprite and add nothing.
			if(enemy != null && enemy.isOwn){
                currentStar += enemy.star;

                nodeSpr = ZIconController.Instance.GetWorldNodeSprite(race, attInfo.type, ZSpriteState.normal);
                comp.UpdateInfo(node.ID,hero,nodeSpr);
                comp.UpdateStar(enemy.star,starNormal,starLess);
            }else{
            	nodeSpr = ZIconController.Instance.GetWorldNodeSprite(ActorRaceType.None, AttributeType.None, ZSpriteState.close);
            	comp.UpdateInfo(node.ID,hero,nodeSpr);
                comp.UpdateStar(node.star,starNormal,starLess);
            }
		}

		//进度条
		float maxStar = info.maxStar;
		// Float division gives the fill, so 12 earned out of 30 gives 0.4. A maxStar below 1 shows
		// an empty bar instead of dividing.
		if(maxStar < 1){
			progressSlider.value = 0;
		}else{
			progressSlider.value = currentStar/maxStar;
		}

		//奖励Button
		int idx = 0;
		// idx counts every gift, so gifts beyond the number of buttons are skipped and buttons
		// follow the enumeration order of info.gifts.
		foreach (var item in info.gifts)
		{
			if(idx < awardButtons.Length)
			{
				awardButtons[idx].id = item.Key;
				if(territoryModel.HasReceivedAward(world.grade, item.Key))
				{
					awardButtons[idx].PlayState(AnimationButton.ButtonState.Open);
				}else{
					awardButtons[idx].PlayState(AnimationButton.ButtonState.Close);
				}
			}
			idx ++;
		}
	}
}
