/*
 * Lets the player open the UILucky window either by paying 20 diamonds or by watching the
 * "video_turntable2" rewarded video. Both paths call GameDataManager.CutGasStationTime, open
 * UILucky, close this window and clear GameDataManager.haveOpenTurnGame. The video button is shown
 * only if a video is available at Start, and the close button appears after three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ClientCore;

public class GasStatioPane : WWindow
{

    Button _payBills;
    Button _playVideo;
    Button _close;

    /// <summary>
    /// Diamond price of the pay path. It is compared with &gt;=, so an exact balance is enough.
    /// </summary>
    int paybills = 20;
    // Use this for initialization
    void Start()
    {
        _payBills = transform.Find("Di/Button_green").GetComponent<Button>();
        _playVideo = transform.Find("Di/Button_blue").GetComponent<Button>();
        _close = transform.Find("Di/Close").GetComponent<Button>();

        _close.gameObject.SetActive(false);

        _payBills.onClick.AddListener(() => { OnClick(_payBills); });
        _playVideo.onClick.AddListener(() => { OnClick(_playVideo); });
        _close.onClick.AddListener(() => { OnClick(_close); });
        StartCoroutine(ShowWait());
        if (LorroFenAdManager.Instance.HasVideo("video_turntable2"))
        {
            AdManager.instance.curAd.OnEvent("turntable2_showUI");
            _playVideo.gameObject.SetActive(true);
        }
        else
        {
            _playVideo.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick(Button btn) {
        if (btn == _payBills)
        {
            // Diamonds are deducted last, after UILucky is opened and this window is closed. With
            // too few diamonds the failure popup opens and nothing else changes.
            if (PlayerData.instance.diamond >= paybills)
            {
                GameDataManager.CutGasStationTime();
                UIManager.Singleton.ShowWindow("UILucky");
                OnSetActiveFalse();
                GameDataManager.haveOpenTurnGame = false;
                PlayerData.instance.diamond -= paybills;
            }
            else
            {
                var buygold = UIManager.Singleton.ShowWindow("BuyGoldSucOrfail");
                buygold.GetGameObject().GetComponent<BillsGetGoldPanel>().ShowPayBack(false);
            }
        }

        if (btn == _playVideo)
        {
            AdManager.instance.curAd.OnEvent("turntable2_touchUI");
			// Rechecked at click time. The empty failure callback leaves the window open.
			if (LorroFenAdManager.Instance.HasVideo("video_turntable2"))
			{
				AdManager.instance.curAd.OnEvent("turntable2_showAD");
				AdManager.instance.PlayLorroFenVideo(1, "video_turntable2", (int succ) =>
				{
					GameDataManager.CutGasStationTime();
					UIManager.Singleton.ShowWindow("UILucky");
					OnSetActiveFalse();
					AdManager.instance.curAd.OnEvent("turntable2_finishAD");
					GameDataManager.haveOpenTurnGame = false;
				}, (int fail) =>
				{

				});
			}
        }

        if (btn == _close) {
            OnClose();
        }
    }

    IEnumerator ShowWait()
    {
        yield return new WaitForSeconds(3);
        _close.gameObject.SetActive(true);
    }

    public void OnSetActiveFalse()
    {
        OnDestroy();
    }

    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        OnDestroy();
    }
}
