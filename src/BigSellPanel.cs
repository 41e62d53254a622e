/*
 * Shows a VIP purchase offer. The buy button starts a VIP billing purchase when billing is
 * available, and a successful result saves the VIP flag and closes the panel.
 */
using UnityEngine;
using PririTo;

public class BigSellPanel : UIObject
{
    public BigSellPanelCom m_panel;
    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<BigSellPanelCom>();
        InitEvents();
    }

    private void InitEvents()
    {
        m_panel.BuyBtn.onClick.AddListener(OnClickBuy);
        m_panel.CancelBtn.onClick.AddListener(OnClickCancel);
    }

    /// <summary>
    /// A failed or cancelled purchase leaves the panel open; success closes it through
    /// OnClickCancel, which also plays the click sound.
    /// </summary>
    private void OnBuyFinish(bool flag)
    {
        if (flag)
        {
            SetVIP();
            OnClickCancel();
        }
    }

    private void SetVIP()
    {
        SaveStatic.SetVIP(true);
    }

    private void OnClickBuy()
    {
        Mgr.audioMgr.PlayClick();
        if (BillingManager.inst.IsAvailable())
        {
            BillingManager.inst.BuyProduct("vip", OnBuyFinish);
        }
    }

    private void OnClickCancel()
    {
        Mgr.audioMgr.PlayClick();
        Mgr.uiMgr.Close<BigSellPanel>();
    }

    public override void Close()
    {
        m_panel.BuyBtn.onClick.RemoveListener(OnClickBuy);
        m_panel.CancelBtn.onClick.RemoveListener(OnClickCancel);
        base.Close();
    }
}
