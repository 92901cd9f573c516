using UnityEngine.UI;

/// <summary>
/// The answer to a redemption code: shows the message; Close closes the window.
/// </summary>
public class UseRedemptionCodeBack : WWindow
{
    public Text lblMessage;
    public Button btnClose;

    void Awake()
    {
        btnClose.onClick.AddListener(OnClose);
    }

    public void ShowWithMes(string message)
    {
        lblMessage.text = message;
    }

    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        OnDestroy();
    }
}
