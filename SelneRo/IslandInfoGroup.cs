/*
 * Shows a popup beside a tapped world node or info point. One of five sub-windows is shown and the
 * others hidden, then after one frame the arrow and that window are placed next to the screen
 * position. winTransform tracks the window to place, and each update hides the previous one first.
 * island keeps the last selected node for Handler_Attack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZStart.Core.Enum;
using ZStart.Core.Util;
using ZStart.Core.Manager;
using SelneRo.IO.Model;
using SelneRo.IO.Manager;
using SelneRo.IO.Enum;

public class IslandInfoGroup : GameGroup
{
	public RectTransform arrowImage;
	public RectTransform winTransform;
	public IslandOptionComponent optionWin;
	public IslandRemarkComponent descWin;
	public IslandResourceComponent resourceWin;
	public IslandProduceComponent produceWin;
	public IslandSimpleComponent simpleWin;
	
	public WorldNodeModel island;
	
	/// <summary>
	/// Init fills this list in a fixed order, and OpenWindow shows the matching entry and unshows
	/// every other one.
	/// </summary>
	public List<GameComponent> winComponents;

	protected override void Init ()
	{
		winComponents = new List<GameComponent>();
		winComponents.Add(optionWin);
		winComponents.Add(descWin);
		winComponents.Add(resourceWin);
		winComponents.Add(produceWin);
		winComponents.Add(simpleWin);
	}
	
	public void Handler_Attack(){
		// The node ID is cast to int for the attack request, and then the popup closes.
		GameSession.Instance.messager.world.TryAttackIsland((int)island.ID, null);
		Disappear();
	}

	void AttackHandle(string uid,long id){
		GameSession.Instance.messager.world.TryAttackIsland((int)id, null);
	}

	void OpenWindow(GameComponent comp){
		for(int i = 0; i < winComponents.Count; i ++){
			if(winComponents[i] == comp){
				winComponents[i].Show();
			}else{
				winComponents[i].UnShow();
			}
		}
	}
	
	/// <summary>
	/// Example: with cellWidth 80 and winSize (200,100), arrowOff is 40, winHOff is 115 and winVOff
	/// is 65. For Top, the arrow sits 40 px above screenPos and the window 65 px above the arrow.
	/// </summary>
	void ResetPosition(Vector2 screenPos,float cellWidth,Vector2 winSize){
		ArrowDirectionEnum dir = LogicUtil.GetArrowDirection(screenPos);

		Vector2 arrowPos = Vector2.zero;
		Vector2 winAnchorPos = Vector2.zero;
		float arrowOff = cellWidth * 0.5f;
		float winHOff = winSize.x * 0.5f + 15;
		float winVOff = winSize.y * 0.5f + 15;
		
		Vector2 offPos = Vector2.zero;
		
		if(dir == ArrowDirectionEnum.Top){
			arrowImage.localScale = new Vector3(-1,1,1);
			arrowImage.localEulerAngles = new Vector3(0,0,90);
			arrowPos = screenPos + new Vector2(0,arrowOff);
			winAnchorPos = new Vector2(0,winVOff);
		}else if(dir == ArrowDirectionEnum.Bottom){
			arrowImage.localScale = new Vector3(-1,1,1);
			arrowImage.localEulerAngles = new Vector3(0,0,270);
			arrowPos = screenPos + new Vector2(0,-arrowOff);
			winAnchorPos = new Vector2(0,-winVOff);
		}else if(dir == ArrowDirectionEnum.Right){
			arrowImage.localEulerAngles = new Vector3(0,0,0);
			arrowImage.localScale = new Vector3(-1,1,1);
			arrowPos = screenPos + new Vector2(arrowOff,0);
			winAnchorPos = new Vector2(winHOff,0);
		}else if(dir == ArrowDirectionEnum.Left){
			arrowImage.localEulerAngles = new Vector3(0,0,0);
			arrowImage.localScale = new Vector3(1,1,1);
			arrowPos = screenPos + new Vector2(-arrowOff,0);
			winAnchorPos = new Vector2(-winHOff,0);
		}
		
		// The arrow is lifted 30 px on screen before conversion, and its local z is then zeroed so
		// it stays on the canvas plane.
		Vector3 worldPos = Camera.main.ScreenToWorldPoint(arrowPos + new Vector2(0,30));
		arrowImage.position = worldPos;
		Vector3 lpos = arrowImage.localPosition;
		arrowImage.localPosition = new Vector3(lpos.x,lpos.y,0);
		
		// The window is offset from the arrow's anchored position, then shifted by LogicUtil's
		// correction. true is passed for top and bottom, and false for left and right.
		Vector2 winFixAnchoredPos = arrowImage.anchoredPosition + winAnchorPos;
		if(dir == ArrowDirectionEnum.Left || dir == ArrowDirectionEnum.Right){
			offPos = LogicUtil.GetOffPositionInScreen(winFixAnchoredPos,winSize,false);
		}else{
			offPos = LogicUtil.GetOffPositionInScreen(winFixAnchoredPos,winSize,true);
		}
		
		winTransform.anchoredPosition = winFixAnchoredPos + offPos;
	}
	
	public void UpdateInfo(Vector2 screenPos,string title,string tip){
		if(!isOpen){
			Appear();
		}

		if(winTransform != null){
			winTransform.gameObject.SetActive(false);
		}

		winTransform = descWin.mTransform;

		descWin.UpdateInfo(title,tip);
		OpenWindow(descWin);
		// The cell width of 80 is applied in RepositionDelay.
		StartCoroutine(RepositionDelay(screenPos));
	}

	public void UpdateInfo(Vector2 screenPos,WorldNodeModel model){
		if(!isOpen){
			Appear();
		}

		island = model;
		
		if(winTransform != null){
			winTransform.gameObject.SetActive(false);
		}

		// For an owned node no window is chosen, so winTransform still refers to the window just
		// hidden, and RepositionDelay sizes by it.
		if(model.isOwn){
		}else if(model.occupant != null){
			int maxTroops = 0;
			// maxTroops is 0, so singleDesc is "0".
			string singleDesc = maxTroops + string.Empty;
			bool canMultiple = false;
			
			AttributeType type = AttributeType.NONE;
			if(model.occupant.isNPC || model.type == WorldNodeType.NPCCASTLE){
				canMultiple = false;
			}

			// type stays NONE here. A spied node gets the produce label, the seize-award line and
			// the occupant's award list; other occupied nodes get the label with no award list.
			if(model.isSpy){
				winTransform = resourceWin.mTransform;
				string des = ZLanguageManager.GetPopupwin("Island.Produce.Label",model.affect.GetBasic(type));
				des += "\n" + ZLanguageManager.GetPopupwin("Island.Seize.Award");
				resourceWin.UpdateInfo(des,singleDesc,model.occupant.award,canMultiple);
				OpenWindow(resourceWin);
			}else if(type != AttributeType.SPY){
				winTransform = resourceWin.mTransform;
				string name = ZLanguageManager.GetPopupwin("Island.Produce.Label",model.affect.GetBasic(type));
				
				resourceWin.UpdateInfo(name,singleDesc,null,canMultiple);
				OpenWindow(resourceWin);
			}else{
				winTransform = optionWin.mTransform;
				optionWin.UpdateInfo(ZLanguageManager.GetPopupwin("Island.Target.Spy"),singleDesc,canMultiple);
				OpenWindow(optionWin);
			}
		}
		StartCoroutine(RepositionDelay(screenPos));
	}
	
	public void SelectCastle(Vector2 screenPos,WorldNodeModel model){
		island = model;
		if(!isOpen){
			Appear();
		}
		if(winTransform != null){
			winTransform.gameObject.SetActive(false);
		}
		winTransform = optionWin.mTransform;
		optionWin.UpdateInfo(ZLanguageManager.GetPopupwin("Island.Target.Enter"));
		OpenWindow(optionWin);
		
		StartCoroutine (RepositionDelay (screenPos));
	}
	
	IEnumerator RepositionDelay(Vector2 screenPos){
		// After one frame the size is read from the window shown this frame. The optionWin is
		// appeared again only when it is the active one.
		yield return null;
		ResetPosition(screenPos,80,new Vector2(winTransform.rect.width,winTransform.rect.height));
		if(optionWin.isActiveAndEnabled){
			optionWin.Appear();
		}
	}
}

/// <summary>
/// Holds two flags; head defaults to false when only show is given.
/// </summary>
public struct ShowInfo{
	public bool show;
	public bool head;
	
	public ShowInfo(bool s,bool h = false){
		show = s;
		head = h;
	}
}
