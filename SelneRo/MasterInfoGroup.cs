/*
 * Fills the player panel from an ActorModel plus coin and point values supplied by the caller, and
 * handles tip requests from its attribute items. TipHandle picks a localized text by which item
 * was pressed, shows the tip sprite and label, and HideDelay hides them again; Init hides them at
 * start so no tip shows before a press.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ZStart.Core.Manager;
using SelneRo.IO.Manager;
using SelneRo.IO.Enum;
using SelneRo.IO.Model;
using ZStart.Core.Enum;

/// <summary>
/// Panel with the player character's stats; pressing an item shows a tip that hides after 2
/// seconds.
/// </summary>
public class MasterInfoGroup : GameGroup
{
	public Image headSprite;
	public Text nameLabel;
	
	public AttributeItemComponet raceItem;
	public AttributeItemComponet lvItem;
	public AttributeItemComponet coinItem;
	public AttributeItemComponet combatItem;
	public AttributeItemComponet expItem;
	public AttributeItemComponet apItem;
	public AttributeItemComponet ageItem;
	public AttributeItemComponet hpItem;
	public AttributeItemComponet mpItem;

	public Text tipLabel;
	public Image tipSprite;

	protected override void Init ()
	{
		tipSprite.enabled = false;
		tipLabel.enabled = false;
	}

	/// <summary>
	/// The pressed object must carry an AttributeItemComponet, because the last branch reads
	/// comp.type.
	/// </summary>
	void TipHandle(GameObject go){
		AttributeItemComponet comp = go.GetComponent<AttributeItemComponet>();
		string result = string.Empty;
		if(comp == raceItem){
			ActorModel actor = GameSession.Instance.account.owner.master;
			// The race key is built from the enum name, so each race value needs a matching
			// "Race." entry in the language table.
			string raceName = ZLanguageManager.GetPopupwin("Race." + actor.race.ToString());
			RaceInfo race = ConfigContext.Instance.GetRaceByType(actor.race);
			result = ZLanguageManager.GetPopupwin("Attribute.Tip.Race",raceName,race.desc);
		}else if(comp == lvItem){
			result = ZLanguageManager.GetPopupwin("Attribute.Tip.LV");
		}else if(comp == combatItem){
			result = ZLanguageManager.GetPopupwin("Attribute.Tip.Combat");
		}else if(comp != ageItem){
			result = ZLanguageManager.GetPopupwin("Attribute.Tip." + comp.type);
		}

		tipSprite.enabled = true;
		tipLabel.enabled = true;
		tipLabel.text = result;

		// Restarts the hide timer, so each new tip stays up for a full 2 seconds.
		StopAllCoroutines();
		StartCoroutine(HideDelay());
	}

	IEnumerator HideDelay(){
		yield return new WaitForSeconds(2f);
		tipSprite.enabled = false;
		tipLabel.enabled = false;
	}
	
	public void UpdateInfo(ActorModel actor,int coin,int point){
		// A null actor leaves every label with its previous values.
		if(actor == null){
			return;
		}
		nameLabel.text = actor.name;
		raceItem.UpdateInfo(ZLanguageManager.GetPopupwin("Race." + actor.race.ToString()));
		headSprite.sprite = actor.sprite;
		ageItem.UpdateInfo(ZLanguageManager.GetPopupwin("Home.Info.Age",actor.age));
		expItem.UpdateInfo(ZLanguageManager.GetPopupwin("Home.Info.Exp",actor.exp,actor.nextExp));
		// The caller's point value is shown on the AP item and coin on the coin item; neither is
		// read from the actor.
		apItem.UpdateInfo(ZLanguageManager.GetPopupwin("Home.Info.AP",point));
		coinItem.UpdateInfo(ZLanguageManager.GetPopupwin("Home.Info.Coin",coin));
		// hpItem is given the MP label and MP value, and mpItem the HP label and HP value.
		hpItem.UpdateInfo(ZLanguageManager.GetPopupwin("Home.Info.MP") + actor.GetFinalAttribute(AttributeType.MP));
		combatItem.UpdateInfo(ZLanguageManager.GetPopupwin("Home.Info.Combat",actor.combat));
		mpItem.UpdateInfo(ZLanguageManager.GetPopupwin("Home.Info.HP") + actor.GetFinalAttribute(AttributeType.HP));
	}
}
