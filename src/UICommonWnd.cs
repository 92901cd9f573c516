using System;
using UnityEngine.UI;

/// <summary>
/// The common confirm windows (buy gold, gold short, exit): texts set by the caller, OK and Cancel
/// run the caller's actions and close the window.
/// </summary>
public class UICommonWnd : WWindow
{
    public Text lblMessage;
    public Text lblPrice;
    public Button btnOk;
    public Button btnCancel;

    /// <summary>
    /// needGold: the gold missing, e.g. "1200 金币".
    /// </summary>
    public void ShowBuyCarNeedGold(string needGold, Action onOk, Action onCancel)
    {
        lblMessage.text = needGold;
        lblPrice.gameObject.SetActive(false);
        SetButtons(onOk, onCancel);
    }

    /// <summary>
    /// price: the pack's price, e.g. "￥ 6"; gold: what it gives, e.g. "购买  5000".
    /// </summary>
    public void ShowBuyGold(string price, string gold, Action onOk, Action onCancel)
    {
        lblPrice.text = price;
        lblPrice.gameObject.SetActive(true);
        lblMessage.text = gold;
        SetButtons(onOk, onCancel);
    }

    public void ShowExitWindow(Action onOk, Action onCancel)
    {
        SetButtons(onOk, onCancel);
    }

    void SetButtons(Action onOk, Action onCancel)
    {
        btnOk.onClick.RemoveAllListeners();
        btnOk.onClick.AddListener(() =>
        {
            onOk();
            OnDestroy();
        });
        btnCancel.onClick.RemoveAllListeners();
        btnCancel.onClick.AddListener(() =>
        {
            onCancel();
            OnDestroy();
        });
    }
}
