/*
 * Overlays a tutorial highlight on one target object. MakeButton clones the target under the
 * ClickItem node and makes that clone the only button. OnUpdate is registered in Init and removed
 * in Close, and it keeps ClickItem over the target each frame. Clicking the clone destroys it,
 * runs the caller's callback and closes the panel.
 */
using PririTo;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GuidePanel : UIObject
{
    public GuidePanelCom m_panel;
    GameObject go;
    GameObject target;
    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<GuidePanelCom>();
        SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
    }
    void OnUpdate()
    {
        // Does nothing until MakeButton has set both go and target.
        if (UnityUtils.NotNull(go) && UnityUtils.NotNull(target))
        {
            m_panel.ClickItemGo.transform.position = target.transform.position;
        }
    }
    public override void Close()
    {
        SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
        base.Close();
    }

    /// <summary>
    ///  创建按钮 动态生成
    /// </summary>
    /// <param name="prefab">目标位置及大小的节点</param>
    /// <param name="guideStr">引导文字</param>
    /// <param name="onClickCb">点击回调</param>
    /// <returns>生成的按钮</returns>
    public GameObject MakeButton(GameObject prefab, string guideStr, Action onClickCb)
    {
        target = prefab;

        m_panel.GuideTxt.text = guideStr;
        go = Instantiate(prefab);
        // SetParent keeps the world transform by default, so scale and local position are reset to
        // place the clone exactly on ClickItem, and ClickItem is then moved over the original.
        go.transform.SetParent(m_panel.ClickItemGo.transform);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        m_panel.ClickItemGo.transform.position = prefab.transform.position;

        //解决Mask遮住问题
        go.transform.SetAsFirstSibling();


        // Removes Button components from every descendant so only the clone's root takes the
        // click, and adds a Button to the root if it has none.
        UnityExtension.IterateGameObject(go, (t) =>
        {
            if (t != go)
            {
                if (t.GetComponent<Button>() != null)
                {
                    Destroy(t.GetComponent<Button>());
                }
            }
            else
            {
                if (t.GetComponent<Button>() == null)
                {
                    go.AddComponent<Button>();//添加按钮
                }
                go.GetComponent<Button>().interactable = true;
                go.GetComponent<Button>().onClick.AddListener(() =>
                {
                    Destroy(go);
                    onClickCb();
                    Mgr.uiMgr.Close<GuidePanel>();
                });
            }
        });
        return go;
    }
}
