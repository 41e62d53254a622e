/*
 * Loads a key=value text table for the current language and serves strings from it. Init picks CN
 * for any Chinese system language and EN otherwise. For UGUI, SetLanguage then rebuilds the table
 * from the Localization text asset named after the enum value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PririTo
{
    public class LocalizationManager : ILocalizationManager, IMgr
    {
        private IAssetManager assetMgr;
        private eUIType uiType;
        private eLanguage langType;
        private Dictionary<string, string> languageDic = new Dictionary<string, string>();
        private Font font;

        public LocalizationManager(IAssetManager _assetMgr, eUIType _uiType)
        {
            assetMgr = _assetMgr;
            uiType = _uiType;
        }

        public void Init()
        {
            var isChinese = Application.systemLanguage == SystemLanguage.Chinese ||
                                    Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional;
            SetLanguage(isChinese ? eLanguage.CN : eLanguage.EN);
        }

        /// <summary>
        /// Returning false lets Mgr move on right after Init, without polling IsInited.
        /// </summary>
        public bool CanSkip()
        {
            return false;
        }

        public void SetLanguage(eLanguage t)
        {
            langType = t;
            if (uiType==eUIType.NGUI)
            {
            }
            else if (uiType == eUIType.UGUI)
            {
                InitDic();
            }
        }

        /// <summary>
        /// Indexes the dictionary directly, so an unknown key throws KeyNotFoundException.
        /// </summary>
        public string GetStr(string key)
        {
            return languageDic[key];
        }

        public Font GetFont()
        {
            return font;
        }

        private void InitDic()
        {
            languageDic.Clear();
            TextAsset resText = assetMgr.LoadFromResource<TextAsset>(eAssetType.Localization, langType.ToString());
            string resStr = resText.text;
            // Lines are split on '\n' only, so a file with CRLF endings leaves a trailing '\r' on
            // each value.
            string[] langLines = resStr.Split('\n');
            foreach (var item in langLines)
            {
                if (item == null || string.IsNullOrEmpty(item))
                    continue;
                // Splitting at most in two keeps any later '=' in the value; a line without '='
                // makes pair[1] throw, and a repeated key makes Add throw.
                string[] pair = item.Split(new char[] {'='}, 2);
                languageDic.Add(pair[0], pair[1]);
            }
        }

        public bool IsInited()
        {
            return assetMgr.IsInited();
        }

        public void Dispose()
        {
        }
    }
}
