/*
 * Maps prop types to actor parts and back, tests prop type value ranges, builds localized tips,
 * and parses letter-plus-number slot strings into SlotInfo. GetPartByType, GetTypeByPart and
 * GetTypesByPart are separate switches that must be edited together to stay consistent, and
 * IsContains is built on the last of them. StringToSlots splits a comma list and hands each entry
 * to StringToSlot.
 */
using System.Collections.Generic;
using SelneRo.IO.Enum;
using SelneRo.IO.Model;
using ZStart.Core.Enum;
using ZStart.Core.Manager;

namespace SelneRo.IO.Util{
	
	public static class PropUtil{
		
		public static int GetTypeIDBySubID(PropType type,int subID){
			string stype = ((int)type).ToString();
			// Joins the decimal digits of the type value and subID. For example, type 12 with
			// subID 5 gives 125, and with subID 15 gives 1215. A negative subID or an oversized
			// result makes int.Parse throw.
			int id = int.Parse(string.Concat(stype,subID));
			return id;
		}
		
		/// <summary>
		/// Types outside the ten listed cases, including Weapon_Bow and Weapon_Staff, map to
		/// ActorPartType.None.
		/// </summary>
		public static ActorPartType GetPartByType(PropType type){
			ActorPartType part = ActorPartType.None;
			switch(type){
			case PropType.Weapon_Sword:part = ActorPartType.Weapon;break;
			case PropType.Head_Helmet:part = ActorPartType.Helmet;break;
			case PropType.Body_Clothes:part = ActorPartType.Body;break;
			case PropType.Hand_Right:part = ActorPartType.RightHand;break;
			case PropType.Hand_Left:part = ActorPartType.LeftHand;break;
			case PropType.Foot:part = ActorPartType.Foot;break;
			case PropType.Legs_Pants:part = ActorPartType.Leg;break;
			case PropType.Wrist:part = ActorPartType.Wrist;break;
			case PropType.Neck:part = ActorPartType.Neck;break;
			case PropType.Overcoat:part = ActorPartType.Overcoat;break;
			
			case PropType.Weapon_Bow:break;
			case PropType.Weapon_Staff:break;
			}
			return part;
		}
		
		
		
		public static bool IsContains(ActorPartType part,PropType type){
			// GetTypesByPart yields at most one type per part, so IsContains(Weapon, Weapon_Bow)
			// is false.
			List<PropType> types = GetTypesByPart(part);
			return types.Contains(type);
		}
		
		public static PropType GetTypeByPart(ActorPartType part){
			PropType type = PropType.None;
			switch(part){
			case ActorPartType.Weapon:type = PropType.Weapon_Sword;break;
			case ActorPartType.Helmet:type = PropType.Head_Helmet;break;
			case ActorPartType.Wrist:type = PropType.Wrist;break;
			case ActorPartType.Neck:type = PropType.Neck;break;
			case ActorPartType.Overcoat:type = PropType.Overcoat;break;
			case ActorPartType.LeftHand:type = PropType.Hand_Left;break;
			case ActorPartType.RightHand:type = PropType.Hand_Right;break;
			case ActorPartType.Body:type = PropType.Body_Clothes;break;
			case ActorPartType.Foot:type = PropType.Foot;break;
			case ActorPartType.Leg:type = PropType.Legs_Pants;break;
			}
			return type;
		}
		
		
		/// <summary>
		/// Returns a new list on each call, empty for parts without a case.
		/// </summary>
		public static List<PropType> GetTypesByPart(ActorPartType part){
			List<PropType> types = new List<PropType>();
			switch(part){
			case ActorPartType.Weapon:
				types.Add(PropType.Weapon_Sword);break;
			case ActorPartType.Helmet:
				types.Add(PropType.Head_Helmet);
				break;
			case ActorPartType.Wrist:
				types.Add(PropType.Wrist);
				break;
			case ActorPartType.Neck:
				types.Add(PropType.Neck);
				break;
			case ActorPartType.Overcoat:
				types.Add(PropType.Overcoat);
				break;
			case ActorPartType.LeftHand:
				types.Add(PropType.Hand_Left);
				break;
			case ActorPartType.RightHand:
				types.Add(PropType.Hand_Right);
				break;
			case ActorPartType.Body:
				types.Add(PropType.Body_Clothes);
				break;
			case ActorPartType.Foot:
				types.Add(PropType.Foot);
				break;
			case ActorPartType.Leg:
				types.Add(PropType.Legs_Pants);
				break;
			}
			return types;
		}

		public static bool IsWeapon (PropType type)
		{
			// Uses the inclusive range 20 to 23, while IsEquipment and IsItem exclude their end
			// value, so values 20 and 21 count as both weapon and equipment.
			int start = 20;
			int end = start + 3;
			if((int)type >= start && (int)type <= end){
				return true;
			}else{
				return false;
			}
		}

		public static bool IsEquipment(PropType type){
			int start = 10;
			int end = start + 12;
			if((int)type >= start && (int)type < end){
				return true;
			}else{
				return false;
			}
		}

		public static bool IsItem(PropType type){
			int start = 40;
			int end = start + 9;
			if((int)type >= start && (int)type < end){
				return true;
			}else{
				return false;
			}
		}

		public static string GetPropColorTip(string mess,PropColorType type){
			// Builds the key by appending the enum's name to "Prop.Color." and passes mess along
			// to the lookup.
			return ZLanguageManager.GetPopupwin("Prop.Color."+type,mess);
		}

		public static string GetShareTypeTip(SNSType type){
			// Types other than the five handled return an empty string.
			string tip = "";
			if(type == SNSType.Combat){
				tip = ZLanguageManager.GetPopupwin("Socity.Share.Combat");
			}else if(type == SNSType.Prop){
				tip = ZLanguageManager.GetPopupwin("Socity.Share.Equip");
			}else if(type == SNSType.Equip_Score){
				tip = ZLanguageManager.GetPopupwin("Socity.Share.Score");
			}else if(type == SNSType.Pet){
				tip = ZLanguageManager.GetPopupwin("Socity.Share.Pet");
			}else if(type == SNSType.Damage_Max){
				tip = ZLanguageManager.GetPopupwin("Socity.Share.Damage");
			}
			return tip;
		}

		public static SlotInfo StringToSlot (string slot)
		{
			// Null, empty or "0" returns a default SlotInfo without parsing.
			if(string.IsNullOrEmpty(slot)||slot.Equals("0")){
				return new SlotInfo();
			}else{
				int A = System.Convert.ToInt32('A');
				int Z = System.Convert.ToInt32('Z');
				
				string column = slot.ToUpper();
				char[] charColumn = column.ToCharArray();
				int index1 = 0;
				int index2 = 0;
				
				List<int> nums = new List<int>();
				// Collects leading letters and stops at the first non-letter. The rest must parse
				// as an integer, so a letters-only slot such as "A" makes int.Parse throw.
				for(int j=0;j<charColumn.Length;j++){
					int val = System.Convert.ToInt32(charColumn[j]);
					if(val >= A && val<= Z){
						nums.Add(val);
					}else{
						break;
					}
				}
				
				index1 = nums.Count;
				
				if(index1 > 0)
					index2 = (index1 - 1) * 26 + nums[index1 - 1] - A + 1;
				
				int index3 = int.Parse(column.Substring(index1,charColumn.Length - index1));
				
				// The number goes first and the letter index second, so "B12" becomes SlotInfo(12,
				// 2).
				return new SlotInfo(index3,index2);
			}
		}
		
		public static SlotInfo[] StringToSlots (string tiles)
		{
			if(string.IsNullOrEmpty(tiles)||tiles.Equals("0")){
				return null;
			}else{
				string[] arr = tiles.Split(',');
				if(arr == null || arr.Length == 0)
					return null;
				int length = arr.Length;
				// Drops one trailing empty entry, so "A1,B2," yields two slots; an empty middle
				// entry becomes a default SlotInfo.
				if(string.IsNullOrEmpty(arr[length - 1]))
					length--;
				SlotInfo[] slots = new SlotInfo[length];
				for (int i = 0; i < length; i++) {
					slots[i] = StringToSlot(arr[i]);
				}
				return slots;
			}
		}


	}
}
