/*
 * A loading screen that shows a random tip and fills a slider over about two seconds, then tells
 * LevelManager that loading is over.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LevelLoding : WWindow
{
    public Slider _slider;

    public Text txtTip;
    public Text txtRedTips;
    void Start()
    {
        txtTip.text = "";
        txtRedTips.text = "";
    }

    void Update()
    {
        if (_slider.value == 0)
        {
			txtRedTips.text = "提示 : ";

			// Random.Range's upper bound is exclusive, so tip ids run from 1 to the tip count.
			txtTip.text = Language.instance.GetTipsText(UnityEngine.Random.Range(1,Language.instance._tipsInfos.Count+1));
        }

        _slider.value = Mathf.MoveTowards(_slider.value, 1, Time.deltaTime / 2);

        if (_slider.value == 1)
        {
            // Resetting to 0 makes the next frame pick a new tip if the window is still open.
            _slider.value = 0;

            txtTip.text = "";
            txtRedTips.text = "";

            LevelManager.instance.LoadingOver(false);
        }
    }

    public void OnClose()
    {
        OnDestroy();
    }
}
