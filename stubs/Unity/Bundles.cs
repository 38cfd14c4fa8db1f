// Stand-in for the Unity engine (UnityEngine): asset bundles and their cache. Bundles are
// placeholders: nothing is downloaded, and an asset loaded from a bundle is the same placeholder that
// Resources.Load gives for that name and type. Written from the game's calls, not Unity's code.
using System;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Caching
    {
        /// <summary>The cache is always ready.</summary>
        public static bool ready { get { return true; } }

        /// <summary>Empties the cache (it holds nothing: bundles are placeholders).</summary>
        public static bool CleanCache() { return true; }
    }

    public class AssetBundle : Object
    {
        internal AssetBundle(string name) { this.name = name; }

        public Object LoadAsset(string name) { return Resources.Load(name); }

        public Object LoadAsset(string name, Type type) { return Resources.Load(name, type); }

        public T LoadAsset<T>(string name) where T : Object { return Resources.Load<T>(name); }

        /// <summary>Releases the bundle: a placeholder holds nothing, so nothing is freed.</summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public partial class WWW
    {
        private readonly AssetBundle bundle;

        /// <summary>A bundle request: done at the next frame, without error, holding a placeholder bundle.</summary>
        private WWW(string url, int version)
        {
            this.url = url;
            string file = url.Replace('\\', '/');
            bundle = new AssetBundle(file.Substring(file.LastIndexOf('/') + 1));
            task = Task.FromResult(string.Empty);
            pending.Add(this);
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, version); }

        /// <summary>The bundle once the request is done (null for a plain request).</summary>
        public AssetBundle assetBundle { get { return isDone ? bundle : null; } }
    }
}
