/*
 * StartLoad queues requests, and Update serves them. Each request is looked up in Resources under
 * AssetManager.GetPath's path. On a miss it gets its error callback; on a hit it gets progress 1
 * and then the asset. StopLocalLoad drops every queued request for a path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PririTo
{
    /// <summary>
    /// Loads Resources assets on the next frame, so a load can still be stopped in between.
    /// </summary>
    public class LocalLoadHelper : MonoSingleton<LocalLoadHelper>
    {
        private class Req
        {
            public string path;
            public eAssetType type;
            public Action<object> cb;
            public Action<float> progressCb;
            public Action<string> errCb;
        }

        private List<Req> reqs = new List<Req>();

        public void StartLoad(string path, eAssetType type, Action<object> cb, Action<float> progressCb, Action<string> errCb)
        {
            reqs.Add(new Req { path = path, type = type, cb = cb, progressCb = progressCb, errCb = errCb });
        }

        public void StopLocalLoad(string path)
        {
            reqs.RemoveAll(r => r.path == path);
        }

        void Update()
        {
            // The queue is swapped out first, so loads started or stopped inside a callback only
            // affect next frame's queue.
            var now = reqs;
            reqs = new List<Req>();
            foreach (Req r in now)
            {
                // Localization loads as TextAsset, Texture as Sprite, and Prefab and Effect as
                // GameObject.
                Type t = r.type == eAssetType.Localization ? typeof(TextAsset) : r.type == eAssetType.Texture ? typeof(Sprite) : typeof(GameObject);
                UnityEngine.Object asset = Resources.Load(AssetManager.GetPath(r.type, r.path), t);
                if (asset == null)
                {
                    r.errCb?.Invoke("No asset " + r.path);
                    continue;
                }
                r.progressCb?.Invoke(1);
                r.cb?.Invoke(asset);
            }
        }
    }
}
