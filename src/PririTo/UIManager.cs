/*
 * Init builds a persistent UI root. After that, panels holds one open panel per type and masks
 * holds one mask object per panel. Add takes the prefab from the cache, instantiates it under the
 * canvas and records it before calling the panel's Init. Close removes the entry before calling
 * the panel's Close. Add and AddMask need the canvas that Init sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PririTo
{
    /// <summary>
    /// Opens one panel of each type at a time under the UI root's canvas, from the prefab
    /// Prefabs/UI/&lt;panel type&gt;. Close(true) also releases the cached prefab.
    /// </summary>
    public class UIManager : IUIManager, IMgr
    {
        const string UI_PATH = "UI/";
        const string ROOT_NAME = "UIRoot";

        private IAssetManager assetMgr;
        private ICacheManager cacheMgr;
        private eUIType uiType;
        private eUIMatchType matchType;
        private Transform canvas;
        private Camera uiCam;
        private Dictionary<Type, UIObject> panels = new Dictionary<Type, UIObject>();
        private Dictionary<UIObject, GameObject> masks = new Dictionary<UIObject, GameObject>();

        public UIManager(IAssetManager _assetMgr, ICacheManager _cacheMgr, eUIType _uiType, eUIMatchType _matchType)
        {
            assetMgr = _assetMgr;
            cacheMgr = _cacheMgr;
            uiType = _uiType;
            matchType = _matchType;
        }

        public void Init()
        {
            // The root prefab comes from the asset manager rather than the cache.
            // DontDestroyOnLoad keeps it, with its canvas and camera, across scene changes.
            GameObject root = UnityEngine.Object.Instantiate(assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, UI_PATH + ROOT_NAME));
            root.name = ROOT_NAME;
            UnityEngine.Object.DontDestroyOnLoad(root);
            canvas = root.GetComponentInChildren<Canvas>().transform;
            uiCam = root.GetComponentInChildren<Camera>();
        }

        public bool CanSkip()
        {
            return false;
        }

        public bool IsInited()
        {
            // canvas is set only when Init found a Canvas under the root, so this becomes true
            // only after Init succeeds.
            return canvas != null;
        }

        /// <summary>
        /// A panel of a type already open is closed first, so the new one replaces it.
        /// </summary>
        public T Add<T>() where T : UIObject, new()
        {
            if (panels.ContainsKey(typeof(T)))
            {
                // Passing false keeps the cached prefab, which the next line fetches again for the
                // new panel.
                Close<T>(false);
            }
            GameObject prefab = cacheMgr.Get<GameObject>(eAssetType.Prefab, UI_PATH + typeof(T).Name);
            T panel = new T();
            panel.m_go = UnityEngine.Object.Instantiate(prefab, canvas);
            panel.m_go.name = typeof(T).Name;
            // The panel is stored before its Init runs, so Get finds it even from inside that
            // Init.
            panels[typeof(T)] = panel;
            panel.Init();
            return panel;
        }

        public T Get<T>() where T : UIObject
        {
            return panels.TryGetValue(typeof(T), out UIObject panel) ? (T)panel : null;
        }

        public void Close<T>(bool destroy = true) where T : UIObject
        {
            if (!panels.TryGetValue(typeof(T), out UIObject panel))
            {
                return;
            }
            // The entry is removed before panel.Close runs, so a Close that calls back into the
            // manager no longer sees this panel.
            panels.Remove(typeof(T));
            panel.Close();
            if (destroy)
            {
                // This uses the same key Add used, UI/ plus the type name.
                cacheMgr.Release(eAssetType.Prefab, UI_PATH + typeof(T).Name);
            }
        }

        /// <summary>
        /// Dims everything below the panel with a full-screen image placed just under it.
        /// </summary>
        public void AddMask(UIObject o)
        {
            // A panel has at most one mask, so any earlier mask for this panel is destroyed first.
            CloseMask(o);
            GameObject mask = new GameObject("Mask");
            mask.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
            mask.AddComponent<Image>().color = new Color(0, 0, 0, 0.6f);
            mask.transform.SetParent(canvas, false);
            // Taking the panel's index pushes the panel up one place, so the mask draws just below
            // it. For example, a panel at 3 gives a mask at 3 and moves the panel to 4.
            mask.transform.SetSiblingIndex(o.m_go.transform.GetSiblingIndex());
            masks[o] = mask;
        }

        public void CloseMask(UIObject o)
        {
            if (masks.TryGetValue(o, out GameObject mask))
            {
                masks.Remove(o);
                UnityEngine.Object.Destroy(mask);
            }
        }

        public Camera GetUICam()
        {
            return uiCam;
        }

        public void Dispose()
        {
            // The values are copied first, so the dictionary is not walked while panels close.
            foreach (UIObject panel in new List<UIObject>(panels.Values))
            {
                panel.Close();
            }
            panels.Clear();
        }
    }
}
