/*
 * On every enable, sets the attached Text to the localized string for key, or loads into the
 * attached Image the texture resource whose name is that string.
 */
using UnityEngine;
using PririTo;
using UnityEngine.UI;

public class UGUILocalzitionCom : MonoBehaviour
{
    public eUGUIType assetType;
    public string key;

    void OnEnable()
    {
        if (assetType == eUGUIType.Text)
        {
            Text target = GetComponent<Text>();
            target.text = Mgr.localizationMgr.GetStr(key);
            // Keeps the Text's own font when the manager has none.
            if(Mgr.localizationMgr.GetFont()!=null)
                target.font = Mgr.localizationMgr.GetFont();
        }
        else if (assetType == eUGUIType.Image)
        {
            Image target = GetComponent<Image>();
            target.sprite = Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, Mgr.localizationMgr.GetStr(key));
        }
    }
}
