/*
 * Serializable sprite entry linking a source asset to its packed sprite, exposing a name and size
 * taken from whichever is set, and sorting entries by that name.
 */
using UnityEngine;

namespace SimpleSpritePacker {
	[System.Serializable]
	public class SPSpriteInfo : System.IComparable<SPSpriteInfo> {
		public Object source;
		
		public Sprite targetSprite;
		
		public string name {
			get {
				if(targetSprite != null) {
					return targetSprite.name;
				}
				
				if(source != null) {
					return source.name;
				}
				
				return string.Empty;
			}
		}
		
		/// <summary>
		/// A non-null source always decides, so a source that is neither Texture2D nor Sprite
		/// yields zero even when targetSprite is set.
		/// </summary>
		public Vector2 sizeForComparison {
			get {
				if(source != null) {
					if(source is Texture2D) {
						return new Vector2(((Texture2D)source).width, ((Texture2D)source).height);
					} else if(source is Sprite) {
						return ((Sprite)source).rect.size;
					}
				} else if(targetSprite != null) {
					return targetSprite.rect.size;
				}
				
				return Vector2.zero;
			}
		}
		
		public int CompareTo(SPSpriteInfo other) {
			// string.CompareTo compares with the current culture.
			return name.CompareTo(other.name);
		}
	}
}
