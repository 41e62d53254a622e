/*
 * Memoizes loads by Resources path. The first Get loads through the asset manager and later Gets
 * return the kept object, until Release or Dispose forgets it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PririTo
{
    /// <summary>
    /// Keeps each asset loaded through it until it is released, so reopening a panel does not load
    /// its prefab again.
    /// </summary>
    public class CacheManager : ICacheManager, IMgr
    {
        private IAssetManager assetMgr;
        private Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public CacheManager(IAssetManager _assetMgr)
        {
            assetMgr = _assetMgr;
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
            return assetMgr.IsInited();
        }

        public T Get<T>(eAssetType type, string name) where T : Object
        {
            // The key is the full path, so the same name under two asset types is cached twice.
            string key = AssetManager.GetPath(type, name);
            // The entry is also reloaded when the stored object compares equal to null under
            // Unity's rules, including when a failed load left null in the cache.
            if (!cache.TryGetValue(key, out Object asset) || asset == null)
            {
                asset = assetMgr.LoadFromResource<T>(type, name);
                cache[key] = asset;
            }
            // If the cached object came from an earlier Get with a different T, this cast throws
            // InvalidCastException.
            return (T)asset;
        }

        public void Release(eAssetType type, string name)
        {
            // Removes only this cache's reference.
            cache.Remove(AssetManager.GetPath(type, name));
        }

        public void Dispose()
        {
            cache.Clear();
        }
    }
}
