/*
 * Builds icon sprite paths from enum names and numbers under the Icon folder and fetches the
 * sprites through ZAssetController. It also keeps a table of other players' names and head
 * sprites, keyed by user. Enum values become path text by their names, so renaming an enum member
 * changes the file that is looked up. For example, GetRankSprite(3) asks for "Icon/Rank/3".
 */
using System.Collections.Generic;
using UnityEngine;
using ZStart.Core.Enum;

namespace ZStart.Core.Controller
{
    /// <summary>
    /// The icons of the game by what they show, and the names and head pictures of other players.
    /// </summary>
    public class ZIconController
    {
        /// <summary>
        /// Another player's name and head picture; user is empty while they are not known.
        /// </summary>
        public struct HeadInfo
        {
            public string user;
            public string name;
            public Sprite icon;
        }

        private static ZIconController _instance;
        /// <summary>
        /// Filled only by AddOtherInfo and read by GetOtherInfo.
        /// </summary>
        private readonly Dictionary<string, HeadInfo> others = new Dictionary<string, HeadInfo>();

        public static ZIconController Instance
        {
            get
            {
                if (_instance == null) _instance = new ZIconController();
                return _instance;
            }
        }

        private static Sprite Icon(string path)
        {
            return ZAssetController.Instance.GetSprite("Icon/" + path);
        }

        public Sprite GetAttributeSprite(AttributeType type)
        {
            return GetAttributeSprite(type, ZSpriteState.Normal);
        }

        public Sprite GetAttributeSprite(AttributeType type, ZSpriteState state)
        {
            return Icon("Attribute/" + type + "_" + state);
        }

        /// <summary>
        /// The icon of an attribute of a race.
        /// </summary>
        public Sprite GetAttributeSprite(ActorRaceType race, AttributeType type)
        {
            // This uses the same Attribute folder as the state icons, but the race name comes
            // first in the file name instead of the type.
            return Icon("Attribute/" + race + "_" + type);
        }

        public Sprite GetRaceSprite(ActorRaceType race)
        {
            return GetRaceSprite(race, ZSpriteState.Normal);
        }

        public Sprite GetRaceSprite(ActorRaceType race, ZSpriteState state)
        {
            return Icon("Race/" + race + "_" + state);
        }

        public Sprite GetWorldNodeSprite(ActorRaceType race, AttributeType type, ZSpriteState state)
        {
            return Icon("WorldNode/" + race + "_" + type + "_" + state);
        }

        public Sprite GetRankSprite(int rank)
        {
            return Icon("Rank/" + rank);
        }

        public Sprite GetGoalIcon(int goal)
        {
            return Icon("Goal/" + goal);
        }

        public Sprite GetHeadIcon(bool boy)
        {
            return Icon("Head/" + (boy ? "Boy" : "Girl"));
        }

        /// <summary>
        /// Keeps another player's name and head picture (made from the image bytes, if any).
        /// </summary>
        public void AddOtherInfo(string user, string name, byte[] bytes)
        {
            HeadInfo info = new HeadInfo();
            info.user = user;
            info.name = name;
            if (bytes != null && bytes.Length > 0)
            {
                // The 80x80 size is only a starting size, because LoadImage resizes the texture to
                // the decoded image. That is why the sprite rect uses the loaded width and height.
                Texture2D texture = new Texture2D(80, 80);
                texture.LoadImage(bytes);
                // A Vector2.zero pivot puts the sprite's pivot at its bottom-left corner.
                info.icon = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
            }
            else
            {
                // With null or empty bytes, the boy head icon is used as the default picture.
                info.icon = GetHeadIcon(true);
            }
            // The indexer replaces an earlier entry for the same user instead of throwing.
            others[user] = info;
        }

        public HeadInfo GetOtherInfo(string user)
        {
            HeadInfo info;
            // A null user is checked first because a Dictionary lookup throws on a null key. An
            // unknown user gives a default HeadInfo whose user, name and icon are all null.
            if (user != null && others.TryGetValue(user, out info)) return info;
            return new HeadInfo();
        }

        public Sprite GetOtherSprite(string user)
        {
            // An unknown or null user therefore yields a null sprite.
            return GetOtherInfo(user).icon;
        }
    }
}
