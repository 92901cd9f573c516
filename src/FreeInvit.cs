/*
 * Offers 400 gold for the "freecoin4" rewarded video. BtnVideo is shown only if a video is
 * available at Start, and BtnClose appears after a three-second delay. GetCold plays the video; on
 * success it grants the gold, shows the tip and closes.
 */
using System.Collections;
using System.Collections.Generic;
using ClientCore;
using UnityEngine;
using UnityEngine.UI;

public class FreeInvit : WWindow
{

    public Button BtnClose;
    public Button BtnVideo;

    void Start()
    {
        BtnClose.gameObject.SetActive(false);


		if (LorroFenAdManager.Instance.HasVideo("freecoin4"))
		{
			BtnVideo.gameObject.SetActive(true);
			AdManager.instance.curAd.OnEvent("freecoin4_showUI");
		}
		else
		{
			BtnVideo.gameObject.SetActive(false);
		}



        StartCoroutine(ShowWait());

    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator ShowWait() {
        yield return new WaitForSeconds(3);
        BtnClose.gameObject.SetActive(true);
    }

    public void GetCold()
    {
        AdManager.instance.curAd.OnEvent("freecoin4_touchUI");
		// Rechecked at click time. Without a video only the touch event is logged, and the empty
		// failure callback leaves the window open.
		if (LorroFenAdManager.Instance.HasVideo("freecoin4"))
		{
			AdManager.instance.curAd.OnEvent("freecoin4_showAD");
			AdManager.instance.PlayLorroFenVideo(1, "freecoin4", (int succ) =>
			{
				PlayerData.instance.gold += 400;
				var getgold = UIManager.Singleton.ShowWindow("GetTipPanel");
				getgold.GetGameObject().GetComponent<GetGoldTip>().Show(400, false);
				AdManager.instance.curAd.OnEvent("freecoin4_finishAD");
				OnSetActiveFalse();
			}, (int fail) =>
			{

			});
		}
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
