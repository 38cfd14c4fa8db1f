/*
 * Manages one page of member cards that slides in and out horizontally with DOTween. The cards are
 * created on the first call of the array-based UpdateItems and reused afterwards. Each card is
 * either filled from a CorpsMemberModel or cleared and hidden when the array runs out. A card
 * whose user string is empty counts as a free slot, and isFull, GetEmptyItem and AddItem all
 * depend on that. The bool overload of UpdateItems enables or disables the toggles of occupied,
 * unselected cards so the parent can lock selection.
 */
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using SelneRo;
using SelneRo.IO.Manager;
using SelneRo.IO.Enum;
using SelneRo.IO.Model;
using ZStart.Core;
using ZStart.Core.Enum;
using ZStart.Core.Manager;
using ZStart.Core.Model;
using ZStart.Core.Util;
using ZStart.Core.Controller;



public class CorpsPageGroup : GameGroup
{
	public RectTransform itemParent;
	public GridLayoutGroup layoutGroup;
	public ToggleGroup toggleGroup;

	/// <summary>
	/// Number of cards built by the pool, which is fixed after the first fill.
	/// </summary>
	public int pageNumber = 16;

	public List<CorpsMemberComponent> items;

	/// <summary>
	/// Returns true when no card has an empty user, which also includes the case of an empty list.
	/// </summary>
	public bool isFull
	{
		get
		{
			for (int i = 0; i < items.Count; i++) {
				if(string.IsNullOrEmpty(items[i].user))
				{
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Any running tween is killed so an unfinished slide cannot fight the new one. The panel then
	/// jumps to x = xx and moves linearly to 0 over 0.3 s, but only if base.Appear left it open.
	/// </summary>
	public void Appear(float xx)
	{
		base.Appear ();

		if(isOpen)
		{
			if(DOTween.IsTweening(mTransform))
			{
				mTransform.DOKill();
			}
			mTransform.localPosition = new Vector3(xx, 0, 0);

			mTransform.DOLocalMoveX(0, 0.3f).SetEase(Ease.Linear);
		}
	}

	public void Disappear(float xx)
	{
		// When a tween is interrupted, the panel snaps back to the centre so the exit always
		// starts from x = 0. On completion, the parameterless Disappear runs.
		if(DOTween.IsTweening(mTransform))
		{
			mTransform.DOKill();
			mTransform.localPosition = new Vector3(0, 0, 0);
		}

		mTransform.DOLocalMoveX(xx, 0.3f).SetEase(Ease.InOutCubic).OnComplete(Disappear);
	}

	public void Punch(Vector2 pos)
	{
		// Shakes the panel by pos over 0.3 s, with 10 vibrations and elasticity 1.
		mTransform.DOPunchPosition(pos,0.3f,10,1);
	}

	/// <summary>
	/// 更新排布
	/// </summary>
	public void UpdateLayout(float height)
	{
	}

	public void RemoveItem(string user)
	{
		for (int i = 0; i < items.Count; i++) {
			if(items[i].user == user)
			{
				// The first match is cleared but not hidden, unlike ClearItems, which also calls
				// UnShow.
				items[i].Clear();
				break;
			}
		}
	}

	/// <summary>
	/// 更新所有项的显示
	/// </summary>
	public void UpdateItems(bool locked)
	{
		for (int i = 0; i < items.Count; i++)
		{
			// Empty cards and already selected cards are skipped, so locking never disables the
			// toggle of a member already chosen.
			if(!string.IsNullOrEmpty(items[i].user) && !items[i].isSelected)
				items[i].toggleEnabled = !locked;
		}
	}

	public void UpdateItem(CorpsMemberModel model)
	{
		if(model == null)
			return ;

		for (int i = 0; i < items.Count; i++)
		{
			if(items[i].user == model.UID)
			{
				string grade = ZLanguageManager.GetPopupwin("Corps.Member.Grade",model.upGrade);
				// This refresh shows the raw model.attack, not the value relative to the weakest
				// fighter that the array fill uses.
				items[i].UpdateInfo(model.leaderName,grade,model.attack + "",model.upGrade + "");

				break;
			}
		}
	}

	public void AddItem(CorpsMemberModel model)
	{
		if(model == null)
			return ;

		CorpsMemberComponent emptyItem = GetEmptyItem();
		// When every card is taken, the member is dropped without notice.
		if(emptyItem == null)
			return ;

		Sprite headIcon = ComponentUtil.GetHeadSprite (model.UID);
		if(headIcon == null)
		{
			// If no head sprite exists for the UID, a default is used: sex 0 asks
			// GetHeadIcon(false), and any other value asks GetHeadIcon(true).
			if(model.sex == 0)
			{
				headIcon = ZIconController.Instance.GetHeadIcon(false);
			}else{
				headIcon = ZIconController.Instance.GetHeadIcon(true);
			}
		}

		string grade = ZLanguageManager.GetPopupwin("Corps.Member.Grade",model.upGrade);
		emptyItem.UpdateHead(headIcon);
		emptyItem.UpdateInfo (model.UID,model.leaderName,grade,model.attack + "",model.upGrade + "");
	}

	/// <summary>
	/// 获取空成员
	/// </summary>
	public CorpsMemberComponent GetEmptyItem()
	{
		for (int i = 0; i < items.Count; i++) {
			if(string.IsNullOrEmpty(items[i].user)){
				return items[i];
			}
		}

		return null;
	}

	/// <summary>
	/// 更新所有的成员
	/// </summary>
	public void UpdateItems(int weak,ZDataBase[] array,UnityAction<CorpsMemberComponent> headClick,UnityAction<CorpsMemberComponent, bool> toggleClick)
	{
		// The first call builds pageNumber cards under itemParent and wires the callbacks once.
		// Later calls reuse those cards, so callbacks passed later are not attached.
		if(items.IsNull())
		{
			items = new List<CorpsMemberComponent>();

    		for (int i = 0; i < pageNumber; i++)
    		{
    			CorpsMemberComponent comp = ZAssetController.Instance.ActivateAsset<CorpsMemberComponent>(itemParent);
    			comp.UpdateToggle(toggleClick, headClick);
		 		items.Add(comp);
    		}
 		}

 		// A null array clears and hides every card.
 		if(array.IsNull())
 		{
 			ClearItems();

 			return ;
 		}

		int length = array.Length;
		// Cards past the array length are cleared and hidden. When the array is longer than the
		// pool, only the first items.Count entries are shown.
		for (int i = 0; i < items.Count; i++)
		{
			CorpsMemberComponent comp = items[i];

			if(i < length)
			{
            	CorpsMemberModel model = array[i] as CorpsMemberModel;

            	Sprite headSprite = ComponentUtil.GetHeadSprite(model.UID);
            	if(headSprite == null)
            	{
            		if(model.sex == 0)
            		{
            			headSprite = ZIconController.Instance.GetHeadIcon(false);
            		}else{
            			headSprite = ZIconController.Instance.GetHeadIcon(true);
            		}
            	}

				//位置属性数值
				int tempatk = model.attack - weak;
				string attack = string.Empty;

				// For example, with weak = 120, attack 150 shows "+30", attack 120 shows "0" and
				// attack 100 shows "-20".
				if (tempatk > 0)
                    attack = "+" + tempatk;
				else
					attack = "" + tempatk;

				//等级
                string grade = ZLanguageManager.GetPopupwin("Corps.Member.Grade", model.upGrade);

            	comp.UpdateHead(headSprite);
                // Sets the two attribute icons on the card, Attack and ExtraClick.
                comp.UpdateInfo(ZIconController.Instance.GetAttributeSprite(AttributeType.Attack), 
                    ZIconController.Instance.GetAttributeSprite(AttributeType.ExtraClick));
                comp.UpdateInfo(model.UID, model.leaderName, grade, attack ,model.upGrade + "");
				comp.Show();
			}
			else
			{
				comp.Clear();
				comp.UnShow();
			}
		}
	}

	public void ClearItems()
	{
		for (int i = 0; i < items.Count; i++)
		{
			items[i].Clear();
			items[i].UnShow();
		}
	}
}
