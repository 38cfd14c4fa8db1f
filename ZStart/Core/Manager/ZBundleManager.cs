/*
 * Keeps loaded asset bundles in one table keyed by address and version joined with "#", so one
 * address at two versions makes two entries. The bundle type is accepted but is not part of the
 * key.
 */
using System.Collections.Generic;
using UnityEngine;
using ZStart.Core.Enum;

namespace ZStart.Core.Manager
{
    /// <summary>
    /// The asset bundles that are loaded, by address and version.
    /// </summary>
    public class ZBundleManager
    {
        private static ZBundleManager _instance;
        private readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

        public static ZBundleManager Instance
        {
            get
            {
                if (_instance == null) _instance = new ZBundleManager();
                return _instance;
            }
        }

        public void AddBundle(string url, uint version, BundleType type, AssetBundle bundle)
        {
            // For example, address "a/b" at version 3 becomes key "a/b#3". Adding the same pair
            // again replaces the earlier bundle.
            bundles[url + "#" + version] = bundle;
        }

        public bool HasBundle(string url, uint version)
        {
            return bundles.ContainsKey(url + "#" + version);
        }
    }
}
