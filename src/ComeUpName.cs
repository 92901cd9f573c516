using UnityEngine.UI;

/// <summary>
/// The name entry the online mode asks for when the player has no name yet: OK keeps the name
/// entered and closes the window.
/// </summary>
public class ComeUpName : WWindow
{
    public InputField inputName;

    public void OnOk()
    {
        SoundManger.instance.PlayClickSound();
        PlayerData.instance.playerName = inputName.text;
        PlayerData.instance.Save();
        OnDestroy();
    }
}
