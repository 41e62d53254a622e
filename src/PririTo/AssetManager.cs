/*
 * Loads assets synchronously from Resources. The path is built from a folder prefix chosen by the
 * asset type, and readiness follows the load manager given to the constructor.
 */
using UnityEngine;

namespace PririTo
{
    /// <summary>
    /// Loads assets from Resources, each type from its own folder: Prefabs, Effects, Textures and
    /// Localization.
    /// </summary>
    public class AssetManager : IAssetManager, IMgr
    {
        private ILoadManager loadMgr;

        public AssetManager(ILoadManager _loadMgr)
        {
            loadMgr = _loadMgr;
        }

        public void Init()
        {
        }

        public bool CanSkip()
        {
            return false;
        }

        public bool IsInited()
        {
            return loadMgr.IsInited();
        }

        public T LoadFromResource<T>(eAssetType type, string name) where T : Object
        {
            // Resources.Load returns null when nothing of type T exists at the path. The error is
            // logged and the null still goes back to the caller.
            T asset = Resources.Load<T>(GetPath(type, name));
            if (asset == null)
                Debug.LogError("No asset " + GetPath(type, name));
            return asset;
        }

        /// <summary>
        /// CacheManager also uses this path as its cache key. For example, (Prefab, "Boss") gives
        /// "Prefabs/Boss".
        /// </summary>
        public static string GetPath(eAssetType type, string name)
        {
            switch (type)
            {
                case eAssetType.Prefab:
                    return "Prefabs/" + name;
                case eAssetType.Effect:
                    return "Effects/" + name;
                case eAssetType.Texture:
                    return "Textures/" + name;
                // Every type not listed above, not only Localization, falls through to the
                // Localization folder.
                default:
                    return "Localization/" + name;
            }
        }

        public void Dispose()
        {
        }
    }
}
