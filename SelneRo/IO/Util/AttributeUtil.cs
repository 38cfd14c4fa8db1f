/*
 * Sorts attribute types into fight, world-node, resource, base and board-block groups, and builds
 * new attribute models that keep or compare only some groups. Each membership test builds its
 * array anew and scans it linearly. The comparison and filter methods walk
 * AttributeModel.collection and write results with AddInfo, using IsFightAttribute or
 * IsResourceAttribute to decide which entries pass.
 */
using UnityEngine;
using ZStart.Core.Model;
using System.Collections.Generic;
using SelneRo.IO.Model;
using ZStart.Core.Manager;
using ZStart.Core.Enum;
namespace SelneRo.IO.Util{
	
	public static class AttributeUtil{
		
		/// <summary>
		/// Extension method, so callers may write type.IsFightAttribute(); the other tests in this
		/// class are plain static calls.
		/// </summary>
		public static bool IsFightAttribute(this AttributeType type){
			AttributeType[] all = new AttributeType[]{
				AttributeType.Health,
				AttributeType.Critical,
				AttributeType.Attack,
				AttributeType.Agility,
				AttributeType.Dodge,
				AttributeType.T_Element,
				AttributeType.B_Element,
				AttributeType.Action
			};
			for (int i = 0; i < all.Length; i++) {
				if(all[i] == type){
					return true;
				}
			}
			return false;
		}

		public static bool IsWordNodeAttribute(AttributeType type){
			AttributeType[] all = new AttributeType[]{
				AttributeType.Health,
				AttributeType.Mana,
				AttributeType.Critical,
				AttributeType.Strength,
				AttributeType.Intellect,
				AttributeType.Hit,
				AttributeType.Dodge,
				AttributeType.T_Element,
				AttributeType.B_Element,
				AttributeType.Action,
				AttributeType.Ore
			};
			for (int i = 0; i < all.Length; i++) {
				if(all[i] == type){
					return true;
				}
			}
			return false;
		}

		
		public static bool IsResourceAttribute(AttributeType type){
			AttributeType[] all = new AttributeType[]{
				AttributeType.Gem,
				AttributeType.Coin,
				AttributeType.Wood,
				AttributeType.Stone,
				AttributeType.Steel,
				AttributeType.ActionPoint
			};
			for (int i = 0; i < all.Length; i++) {
				if(all[i] == type){
					return true;
				}
			}
			return false;
		}
		
		
		public static bool IsBaseAttribute(AttributeType type){
			AttributeType[] all = new AttributeType[]{
				AttributeType.Gem,
				AttributeType.Stone,
				AttributeType.ActionPoint,
				AttributeType.Power
			};
			for (int i = 0; i < all.Length; i++) {
				if(all[i] == type){
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Lists resource types whose current value is above zero, in collection order; zero or
		/// negative amounts are left out.
		/// </summary>
		public static AttributeType[] CheckResource(AttributeModel model){
			List<AttributeType> list = new List<AttributeType>();
			for (int i = 0; i < model.collection.Count; i++) {
				AttributeInfo info = model.collection[i];
				if(IsResourceAttribute(info.type) && info.current > 0){
					list.Add(info.type);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// When one argument is null, returns the other argument itself; when both are null,
		/// returns null.
		/// </summary>
		public static AttributeModel CheckDifferent(AttributeModel first,AttributeModel second){
			if(first == null){
				return second;
			}else if(second == null){
				return first;
			}else{
				AttributeModel diff = new AttributeModel();
				// Both passes run so that types found in only one model are covered. A type in
				// both models is sent to AddInfo twice with the same value; for example, basic 10
				// against 4 gives 6 from each pass.
				for (int i = 0; i < first.collection.Count; i++) {
					AttributeInfo info = first.collection[i];
					float money = second.GetBasic(info.type);
					diff.AddInfo(info.type,Mathf.Abs(info.basic - money));
				}
				for (int i = 0; i < second.collection.Count; i++) {
					AttributeInfo info = second.collection[i];
					float money = first.GetBasic(info.type);
					diff.AddInfo(info.type,Mathf.Abs(info.basic - money));
				}
				return diff;
			}
		}

		/// <summary>
		/// Same two-pass comparison as CheckDifferent, limited to fight types, with identical null
		/// handling.
		/// </summary>
		public static AttributeModel CheckFightDifferent(AttributeModel first,AttributeModel second){
			if(first == null){
				return second;
			}else if(second == null){
				return first;
			}else{
				AttributeModel diff = new AttributeModel();
				for (int i = 0; i < first.collection.Count; i++) {
					AttributeInfo info = first.collection[i];
					if(IsFightAttribute(info.type)){
						float money = second.GetBasic(info.type);
						diff.AddInfo(info.type,Mathf.Abs(info.basic - money));
					}
				}
				for (int i = 0; i < second.collection.Count; i++) {
					AttributeInfo info = second.collection[i];
					if(IsFightAttribute(info.type)){
						float money = first.GetBasic(info.type);
						diff.AddInfo(info.type,Mathf.Abs(info.basic - money));
					}
				}
				return diff;
			}
		}

		/// <summary>
		/// Returns null for null input; otherwise returns a new model holding those same
		/// AttributeInfo values whose type is a fight attribute.
		/// </summary>
		public static AttributeModel FilterFightAttributes(AttributeModel model){
			if(model == null){
				return null;
			}else{
				AttributeModel n = new AttributeModel();
				for (int i = 0; i < model.collection.Count; i++) {
					AttributeInfo info = model.collection[i];
					if(IsFightAttribute(info.type)){
						n.AddInfo(info);
					}
				}
				return n;
			}
		}

		public static AttributeModel FilterResourceAttributes(AttributeModel model){
			if(model == null){
				return null;
			}else{
				AttributeModel n = new AttributeModel();
				for (int i = 0; i < model.collection.Count; i++) {
					AttributeInfo info = model.collection[i];
					if(IsResourceAttribute(info.type)){
						n.AddInfo(info);
					}
				}
				return n;
			}
		}


		/// <summary>
		/// Bomb counts as an obstacle and a cross block but not an eliminate block, so these tests
		/// overlap rather than split types into separate groups.
		/// </summary>
		public static bool IsObstacleBlock(AttributeType type){
			AttributeType[] list = new AttributeType[]{
				AttributeType.Star,
				AttributeType.Robot,
				AttributeType.Resource,
				AttributeType.Bomb
			};
			for (int i = 0; i < list.Length; i++) {
				if(list[i] == type){
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Works by exclusion: any type not listed, including attribute types unrelated to the
		/// board, counts as eliminable.
		/// </summary>
		public static bool IsEliminateBlock(AttributeType type){
			if(type == AttributeType.Bomb || type == AttributeType.Ore || type == AttributeType.Ore2 || type==AttributeType.Hole || type==AttributeType.None || type == AttributeType.ClearGri){
				return false;
			}
			return true;
		}

		/// <summary>
		/// Ore, Ore2 and Hole are terrain; Ore and Ore2 are also cross blocks.
		/// </summary>
		public static bool IsTerrainBlock(AttributeType type){
			if(type == AttributeType.Ore || type == AttributeType.Ore2 || type == AttributeType.Hole){
				return true;
			}
			return false;
		}

		/// <summary>
		/// None counts as mobile, so empty cells pass this test.
		/// </summary>
		public static bool IsMobileBlock(AttributeType type){
			if(type == AttributeType.Star || type == AttributeType.None || type == AttributeType.Robot){
				return true;
			}
			return false;
		}

		public static bool IsCrossBlock(AttributeType type){
			if(type == AttributeType.Ore || type == AttributeType.Ore2 || type == AttributeType.Bomb){
				return true;
			}
			return false;
		}
		
	}

}
