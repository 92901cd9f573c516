using UnityEngine;
using UnityEngine.UI;
using ClientCore;

/// <summary>
/// One career level in the level list: its number, locked above the last unlocked level, marked when
/// it is the current one. Pressing an unlocked node makes it the current level, rates it against the
/// bike in use and starts it; a level too fast for that bike offers the test drive first.
/// </summary>
public class LevelNode : MonoBehaviour
{
    public Button Btn;
    public Text txtLevel;
    public Image imgLock;
    public Image imgSelect;

    private int _index;
    private LevelInfo _info;

    public void Init(int index, LevelInfo info)
    {
        _index = index;
        _info = info;
        txtLevel.text = index.ToString();
        imgLock.gameObject.SetActive(index > PlayerData.instance.GetLastUnlockLevel());
        imgSelect.gameObject.SetActive(info.group == PlayerData.instance.curLevel);
        Btn.onClick.RemoveAllListeners();
        Btn.onClick.AddListener(OnClick);
    }

    public void OnClick()
    {
        if (_index > PlayerData.instance.GetLastUnlockLevel())
        {
            return;
        }
        SoundManger.instance.PlayClickSound();
        PlayerData.instance.curLevel = _info.group;
        foreach (LevelNode node in MainPanel.instance.levelPanel.GetComponentsInChildren<LevelNode>(true))
        {
            node.imgSelect.gameObject.SetActive(node._info != null && node._info.group == _info.group);
        }

        // Difficult: the bike in use, at its upgrade level, is slower than the level asks; impossible:
        // even fully upgraded it is. A newbie rides the newbie bike, so neither applies.
        bool diffcult = false;
        bool impossible = false;
        if (!PlayerData.instance.newBie && !PlayerData.instance.newBieBuyMotor)
        {
            VehicleCfgInfo cfg = VehicleManager.instance.GetVehicleInfo(PlayerData.instance.curUseVehicle);
            float speed = cfg.startAttr[0] + (int)PlayerData.instance.curVehicle.attrLevel[0] * (cfg.maxAttr[0] - cfg.startAttr[0]) / cfg.maxLevelAttr[0];
            impossible = cfg.maxAttr[0] < _info.minSpeed;
            diffcult = !impossible && speed < _info.minSpeed;
        }
        PlayerData.instance.diffcult = diffcult;
        PlayerData.instance.impossible = impossible;

        // The menu hides Play on the level list (but for a newbie), so the node starts the level.
        if (diffcult || impossible)
        {
            TSingleton<UIManagerT>.Singleton.ShowWindow("TryCarWindowPanel");
            UILevelDifficlty.instance.SetInfo(_info, impossible);
        }
        else
        {
            MainPanel.instance.newbieEffectObj.SetActive(false);
            LevelManager.instance.LoadLevel(_info);
        }
    }
}
