/*
 * Offers 5000 gold for watching the "freecoin3" rewarded video. Start wires the two buttons by
 * child path and logs a UI-show event when a video is available. It also hides the close button
 * for three seconds via NoThanksShow.
 */
using System.Collections;
using System.Collections.Generic;
using ClientCore;
using UnityEngine;
using UnityEngine.UI;

public class FreeDoubleReward : WWindow
{

    Button _close;
    Button _watchVideo;

    void Start()
    {

        _close = transform.Find("Di/Button_Blue").GetComponent<Button>();
        _watchVideo = transform.Find("Di/Button_Green").GetComponent<Button>();

        _close.onClick.AddListener(() => { OnClick(_close); });
        _watchVideo.onClick.AddListener(() => { OnClick(_watchVideo); });

		if (LorroFenAdManager.Instance.HasVideo("freecoin3"))
		{
			AdManager.instance.curAd.OnEvent("freecoin3_showUI");
		}

        _close.gameObject.SetActive(false);
        StartCoroutine(NoThanksShow());
    }

    void OnClick(Button Btn) {
        if (Btn == _close)
        {
            OnClose();
        }

        if (Btn == _watchVideo)
        {
            AdManager.instance.curAd.OnEvent("freecoin3_touchUI");
			// Availability is checked again at click time. With no video, the click only logs the
			// touch event.
			if (LorroFenAdManager.Instance.HasVideo("freecoin3"))
			{
				AdManager.instance.curAd.OnEvent("freecoin3_showAD");
				// On success the callback adds 5000 gold, closes the window, logs the finish
				// event, then shows the gold tip with isfree false so that closing the tip does
				// not reopen FreeCoinsPanel. The failure callback does nothing, leaving the window
				// open.
				AdManager.instance.PlayLorroFenVideo(1, "freecoin3", (int succ) =>
				{
					PlayerData.instance.gold += 5000;
					OnSetActiveFalse();
					AdManager.instance.curAd.OnEvent("freecoin3_finishAD");



					var getgold = UIManager.Singleton.ShowWindow("GetTipPanel");
					getgold.GetGameObject().GetComponent<GetGoldTip>().Show(5000, false);
				}, (int fail) =>
				{

				});
			}
        }
    }

    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        OnDestroy();
    }

    IEnumerator NoThanksShow()
    {
        yield return new WaitForSeconds(3);
        _close.gameObject.SetActive(true);
    }
    public void OnSetActiveFalse()
    {
        OnDestroy();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
