/*
 * Serializable record of a sprite add or remove request, carrying the affected object and its
 * sprite entry.
 */
using UnityEngine;

namespace SimpleSpritePacker {
	[System.Serializable]
	public class SPAction {
		public enum ActionType {
			Sprite_Add,
			Sprite_Remove,
		}
		public ActionType actionType;
		public Object resource;
		public SPSpriteInfo spriteInfo;
	}
}
