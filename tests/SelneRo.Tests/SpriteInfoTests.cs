/*
 * Checks that sorting SPSpriteInfo entries orders them by their name, which the assertion expects
 * to come from the target sprite when there is one, else from the source texture, else the empty
 * string.
 */
using System.Collections.Generic;
using SimpleSpritePacker;
using UnityEngine;
using Xunit;

// The frame loop and the game's notices are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelneRo.Tests
{
    public class SpriteInfoTests
    {
        /// <summary>
        /// Builds an entry whose source texture and target sprite are each set only for a non-null
        /// name, so passing two nulls gives an entry with neither.
        /// </summary>
        private static SPSpriteInfo Info(string sourceName, string targetName)
        {
            SPSpriteInfo info = new SPSpriteInfo();
            if (sourceName != null) info.source = new Texture2D(4, 2) { name = sourceName };
            if (targetName != null) info.targetSprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
            if (targetName != null) info.targetSprite.name = targetName;
            return info;
        }

        [Fact]
        public void SortsByTheTargetNameBeforeTheSourceName()
        {
            // Traced: ("z","a") is named "a" by its target despite source "z", and the entry with
            // neither sorts first as the empty string.
            List<SPSpriteInfo> list = new List<SPSpriteInfo> { Info("b", null), Info("z", "a"), Info(null, null) };
            list.Sort();
            Assert.Equal(new[] { string.Empty, "a", "b" }, list.ConvertAll(i => i.name));
        }
    }
}
