using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ZStart.Core;
using ZStart.Core.Util;
using ZStart.Core.Model;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Controller;

using SelneRo.IO;

using SelneRo.IO.Model;
using SelneRo.IO.Util;
using SelneRo.IO.Manager;
using SelneRo.IO.Enum;


public class WorldBlockGroup:GameGroup{
	public SlotInfo worldSize = new SlotInfo(64,36);
	public Vector2 slotSize = new Vector2(288,150);
	public RectTransform contentBox;
	public RectTransform bgBox;
	public RectTransform blockBox;
	public RectTransform cloudBox;
	
	public WorldIslandGroup nodeGroup;
	public List<WorldTileComponent> tiles;
	
	public WorldBlockModel model;
	
	public WorldBGComponent bgComp;
	public WorldBGComponent cloudComp;
	
	public SlotInfo lastSlot ;
	
	[System.NonSerialized]
	public WorldTileComponent nextTile;
	
	protected override void Init(){
		tiles = new List<WorldTileComponent>();
	}
	
	private void BlockClickHandle(WorldTileComponent comp){
		// Clicks are ignored while the island group is checking, so a move already running is not
		// restarted.
		if(nodeGroup.isChecking){
			return;
		}
		if(nextTile != comp){
			if(nextTile != null){
				nextTile.isSelected = false;
			}
			nextTile = comp;
		}
		GuideController.Instance.CloseStep();
		RoleModel role = GameSession.Instance.account.owner;
		
		
		WorldModel world = ConfigContext.Instance.proxy.world;
		WorldNodeModel node = world.GetNode(comp.id);
		
		// A non-empty result lists the resources that are short; the move to the tile only starts
		// when nothing is missing.
		AttributeModel tip = ConsumeUtil.CheckResourceEnough(role.resource,node.rely);
		
		if(tip.collection.Count>0){
			IONotifyManager.SendNotify(IONotifyType.Tip,(int)TipWordType.Resource_Not_Enough);
		}else{
			nodeGroup.HorseToSlot(comp.id);
		}
	}
	
	
	private IEnumerator OpenDelay(int node){
		float time = float.Parse(ConfigContext.Instance.GetConfigItem(GameConfigEnum.Time_Delay_Fly));
		yield return new WaitForSeconds(time);
		GameSession.Instance.messager.world.TryOpenIsland(node);
		ZLoadingController.Instance.loading = false;
	}
	
	
	
	private  void  UpdateTile(WorldNodeModel node,RoleModel role){
		// Nodes with no ID or no cost get no tile, so every tile listed here has at least one cost
		// entry.
		if(node == null ||node.ID < 1 || node.rely.collection.Count <1 ){
			return;
		}
		TerritoryModel territory = role.territory;
		string asset = model.tileEmpty;

		WorldTileComponent comp = GetTile(node.ID);
		if(comp != null){
			// A tile of another asset is removed, and one of the block's asset takes its place.
			if(comp.asset != asset){
				RemoveTile(node.ID);
				comp = null;
			}
		}
		if(comp == null){
			comp = ZAssetController.Instance.ActivateAsset<WorldTileComponent>(asset,blockBox);
			comp.id = (int)node.ID;
			comp.asset = asset;
			comp.mTransform.localPosition =LogicUtil.GetWorldNodePosition(node.slot ,slotSize,worldSize);
			comp.AddListener(BlockClickHandle);
			tiles.Add(comp);
		}
		
		
		// A node with no owned territory around its slot stays locked and shows no cost.
		if(territory.IsEmptyAround(node.slot)){
			comp.locked = true;
			comp.UpdateInfo(null,0,Color.red);
		}else if(node.rely !=null && node.rely.collection.Count >0 ){
			AttributeInfo info = node.rely.collection[0];
			Sprite icon = ZIconController.Instance.GetAttributeSprite(info.type);
			comp.locked = false;
			// The first cost is compared with energy alone: red when the player has less than it
			// needs.
			if(info.basic > role.energy.basic){
				comp.UpdateInfo(icon,(int)info.basic , Color.red);
			}else{
				comp.UpdateInfo(icon,(int)info.basic , Color.white);
			}
		}else{
			comp.locked = true;
			comp.UpdateInfo(null,0,Color.red);
		}
		
	}
	
	
	public void TryOpenTile(int node){
		StartCoroutine(OpenDelay(node));
	}
	
	public void UpdateTiles(bool tip){
		TerritoryModel territory = GameSession.Instance.account.owner.territory;
		
		List<WorldNodeModel> foundNodes = ConfigContext.Instance.proxy.world.GetFoundNodes(territory.grade);
		List<WorldNodeModel> unopenNodes = new List<WorldNodeModel>();
		for(int i=0;i<foundNodes.Count;i++){
			WorldNodeModel node = foundNodes[i];
			if(!territory.HasNode(node.ID)){
				unopenNodes.Add(node);
			}
		}
		if(unopenNodes.Count >0){
			StartCoroutine( CheckTileInspector(unopenNodes ,tip));
		}else{
			UpdateBG();
			UpdateNextTile(tip);
		}
	}
	
	public void UpdateInfo(Vector2 size,SlotInfo world){
		slotSize = new Vector2(size.x ,size.y);
		worldSize = new SlotInfo(world.row,world.column);

		UpdateTiles(false);
	}

	private void UpdateNextTile(bool tip){
		if(nextTile == null){
			nextTile = GetNextTile();
		}
		if(nextTile!=null){
			nextTile.isSelected = tip;
		}
		
	}

	/// <summary>
	/// The first unlocked tile diagonal to lastSlot wins; otherwise the unlocked tile with the
	/// lowest id is chosen. distance holds that id, and 0 means none has been found yet.
	/// </summary>
	private WorldTileComponent GetNextTile(){
		WorldTileComponent next = null;
		long distance = 0;
		WorldModel world = ConfigContext.Instance.proxy.world;
		for(int i=0;i < tiles.Count;i++){
			WorldTileComponent tile = tiles[i];
			WorldNodeModel node = world.GetNode(tile.id);
			if(!tile.locked ){
				if(IsAround(lastSlot,node.slot)){
					distance = tiles[i].id;
					next = tiles[i];
					break;
				}else{
					if(distance == 0){
						distance = tiles[i].id;
						next = tiles[i];
					}else{
						if(tile.id < distance){
							distance = tiles[i].id;
							next = tiles[i];
						}
					}
				}

			}
		}
		return next;
	}
	public void OpenNextTile(){

		if(nextTile == null){
			return;
		}
		BlockClickHandle(nextTile);

	}

	/// <summary>
	/// Only the four diagonal neighbours count; the target's own slot and straight neighbours
	/// return false. Relies on SlotInfo equality in Contains.
	/// </summary>
	public bool IsAround(SlotInfo slot,SlotInfo target){
		List<SlotInfo> slots = new List<SlotInfo>();
		slots.Add(new SlotInfo(slot.row+1,slot.column+1));
		slots.Add(new SlotInfo(slot.row+1,slot.column-1));
		slots.Add(new SlotInfo(slot.row-1,slot.column+1));
		slots.Add(new SlotInfo(slot.row-1,slot.column-1));
		if(slots.Contains(target)){
			return true;
		}
		return false;
		
	}
	
	/// <summary>
	/// Builds one tile per frame to spread the work, then picks the next tile once all exist.
	/// </summary>
	private IEnumerator CheckTileInspector(List<WorldNodeModel> nodes,bool tip){
		int index = 0;
		RoleModel role = GameSession.Instance.account.owner;
		UpdateBG();
		while(index < nodes.Count){
			UpdateTile(nodes[index],role);
			index ++;
			yield return null;
		}
		

		UpdateNextTile(tip);
		
	}
	
	private void UpdateBG(){
		TerritoryModel territory = GameSession.Instance.account.owner.territory;
		// Background and clouds are rebuilt only on first use or when the territory grade rises
		// above the loaded block.
		if(model == null || territory.grade > model.grade){
			model = ConfigContext.Instance.proxy.world.GetBlock(territory.grade);
			if(bgComp!=null){
				ZAssetController.Instance.DestroyAsset(bgComp.mTransform);
			}
			bgComp = ZAssetController.Instance.ActivateAsset<WorldBGComponent>(model.bgAsset,bgBox);
			bgComp.mTransform.anchoredPosition = Vector2.zero;
			contentBox.sizeDelta = bgComp.size;
			if(cloudComp != null){
				ZAssetController.Instance.DestroyAsset(cloudComp.mTransform);
			}
			cloudComp = ZAssetController.Instance.ActivateAsset<WorldBGComponent>(model.blockAsset,cloudBox);
			cloudComp.mTransform.anchoredPosition = Vector2.zero;
		}
		
		if(cloudComp == null){
			return;
		}
		WorldBlockModel temp = ConfigContext.Instance.proxy.world.GetBlock(territory.grade);
		
		// The cloud images shown follow the number of PVE nodes already won in the current block.
		int count = 0;
		for(int i=0;i<temp.nodes.Count;i++){
			WorldNodeModel node = temp.nodes[i];
			if( node.type == WorldNodeType.Freedom && territory.IsPVEWinNode(node.ID)){
				count += 1;
			}
		}
		cloudComp.UpdateImages(count);
	}
	
	public void ShowTileTip(bool tip){
		if(nextTile !=null){
			nextTile.isSelected = tip;
		}
	}
	
	public bool HasTile(long id){
		for(int i=0 ; i<tiles.Count; i ++){
			if(tiles[i].id == id){
				return true;
			}
		}
		return false;
	}
	
	private WorldTileComponent GetTile(long id){
		for(int i=0 ; i<tiles.Count; i ++){
			if(tiles[i].id== id){
				return tiles[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// The next tile is cleared when it is the one removed, so UpdateNextTile picks a new one.
	/// </summary>
	public void RemoveTile(long id){
		for(int i=0; i<tiles.Count; i ++){
			WorldTileComponent comp = tiles[i];
			if(comp.id == id ){
				if(comp == nextTile){
					nextTile = null;
				}
				comp.Clear();
				comp.UnShow();
				tiles.RemoveAt(i);
				
				break;
			}
		}
		UpdateNextTile(false);
	}
	
	
	public void CheckBlocks(){
		if(model == null){
			return;
		}
		TerritoryModel territory = GameSession.Instance.account.owner.territory;
		
		List<int> indexs = new List<int>();
		for(int i=0; i<tiles.Count; i ++){
			WorldTileComponent comp = tiles[i];
			if(territory.HasNode(comp.id)){
				if(comp == nextTile){
					nextTile = null;
				}
				comp.Clear();
				ZAssetController.Instance.DeActivateAsset(comp.mTransform);
				indexs.Add(i);
			}
		}
		// Indices are removed from the highest down so the earlier ones still point to the right
		// tiles.
		for(int i=indexs.Count - 1 ; i>=0; i --){
			tiles.RemoveAt(indexs[i]);
		}
		UpdateNextTile(false);
		UpdateBG();
	}
	
	/// <summary>
	/// model is reset so the next UpdateBG loads the block again.
	/// </summary>
	public override void Clear(){
		model = null;
		for(int i=0; i<tiles.Count;i ++){
			tiles[i].Clear();
			ZAssetController.Instance.DeActivateAsset(tiles[i].mTransform);
		}
		tiles.Clear();
		
	}
}
