/*
 * Popup that shows a gold amount or free-form text. Show and ShowTex store whether the reward was
 * free, and in that case OnClose reopens FreeCoinsPanel before closing.
 */
using UnityEngine;
using ClientCore;
using UnityEngine.UI;

public class GetGoldTip : WWindow
{

    public Text text;
    public Button close;
    public Image image;
    private bool _byfree;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Show(int gold, bool isfree)
    {
        text.text = gold.ToString();
        this._byfree = isfree;
    }

    public void ShowTex(string tex, bool isfree = false)
    {
        text.text = tex;
        this._byfree = isfree;

        // Hides the image for text-only messages; Show does not reactivate it.
        image.gameObject.SetActive(false);
    }

    public void OnSetActiveFalse()
    {
        OnDestroy();
    }


    public void OnClose()
    {
        if (_byfree) {
            UIManager.Singleton.ShowWindow("FreeCoinsPanel");
        }
        SoundManger.instance.PlayClickSound();
        OnDestroy();
    }
}
