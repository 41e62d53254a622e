/*
 * This works through the engine's scene manager. ChangeScene first asks the cache for each
 * required prefab, then stores the callbacks and loads the first named scene. OnSceneLoaded
 * reports progress 1 and runs the done callback. It is hooked in Init and unhooked in Dispose, so
 * the callbacks only ever fire after Init and before Dispose.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PririTo
{
    /// <summary>
    /// Loads the scene data's prefabs into the cache, then its first scene. The callbacks run once
    /// the new scene exists.
    /// </summary>
    public class SceneManager : ISceneManager, IMgr
    {
        private ICacheManager cacheMgr;
        private Action<float> progressCb;
        private Action doneCb;

        public SceneManager(ICacheManager _cacheMgr)
        {
            cacheMgr = _cacheMgr;
        }

        public void Init()
        {
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
        }

        public bool CanSkip()
        {
            return false;
        }

        public bool IsInited()
        {
            return true;
        }

        public void ChangeScene(SceneData data, Action<float> _progressCb, Action cb)
        {
            for (int i = 0; i < data.requirePrefabs.Count; i++)
            {
                cacheMgr.Get<GameObject>(eAssetType.Prefab, data.requirePrefabs[i]);
            }
            progressCb = _progressCb;
            doneCb = cb;
            // LoadScene does not finish within this call, so the callbacks wait for sceneLoaded.
            UnityEngine.SceneManagement.SceneManager.LoadScene(data.sceneNames[0]);
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            progressCb?.Invoke(1);
            // Both callbacks are cleared before cb runs. A later scene load, or a ChangeScene
            // started inside cb, therefore does not call the old ones again.
            Action cb = doneCb;
            progressCb = null;
            doneCb = null;
            cb?.Invoke();
        }

        public void Dispose()
        {
            UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
        }
    }
}
