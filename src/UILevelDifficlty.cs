/*
 * Shows a level-start window that offers a rewarded-video test drive of a bonus car before loading
 * the chosen level. The car is picked from the current level: levels 1–25, 26–38 and 39–60 each
 * have their own car, sprite, name and cooldown. Start sets up the buttons and a native ad, and
 * Update calls RefreshShow every frame to keep the cooldown countdown live. A finished video sets
 * static GaragePanel flags, uses one test drive, stores a PlayerPrefs timestamp that starts that
 * car's cooldown, and then loads the level that SetInfo stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
public class UILevelDifficlty : WWindow
{
	private static UILevelDifficlty _instance;
	public static UILevelDifficlty instance
	{
		get
		{
			return _instance;
		}
	}
	public GameObject diff, impos, TestDrive;
	/// <summary>
	/// Set only by SetInfo; both the try-car path and OnPlayAnyway load this level, so SetInfo must
	/// run before either button is used.
	/// </summary>
	private LevelInfo _levelInfo;
	public Image Car;
	public Button BtnTry;
	public Transform bgRectTran;
	public Button btnTrytwo;
	public Button BtnGo;
	void Awake()
	{
		_instance = this;

	}
	void Start()
	{
		// The try buttons are shown only if a "try1" video is ready when the window opens;
		// RefreshShow later only toggles whether they can be clicked.
		if (LorroFenAdManager.Instance.HasVideo("try1"))
		{
			AdManager.instance.curAd.OnEvent("try1_showUI");
			BtnTry.gameObject.SetActive(true);
			btnTrytwo.gameObject.SetActive(true);
		}
		else
		{
			BtnTry.gameObject.SetActive(false);
			btnTrytwo.gameObject.SetActive(false);
		}
		// The go button stays hidden until ShowWaitTime reveals it two seconds later.
		BtnGo.gameObject.SetActive(false);
		StartCoroutine(ShowWaitTime());
		// Places the native ad over bgRectTran, using its world position and its RectTransform's
		// width and height.
		LorroFenAdManager.Instance.ShowNative(LorroFenSdk.PAGE_NATIVE, bgRectTran.position.x, bgRectTran.position.y, bgRectTran.GetComponent<RectTransform>().rect.width, bgRectTran.GetComponent<RectTransform>().rect.height);

		RefreshShow();
	}
	void Update()
	{
		RefreshShow();
	}
	private IEnumerator ShowWaitTime()
	{
		yield return new WaitForSeconds(2.0f);
		BtnGo.gameObject.SetActive(true);
	}
	public GameObject Testdrive, Countdown;
	public Text IscanTry, CarName;
	public void BtnTryCar()
	{
		//飞驰
		AdManager.instance.curAd.OnEvent("try1_touchUI");

		// Each level range maps to one car id and one cooldown key; levels outside 1–60 do
		// nothing.
		if (PlayerData.instance.curLevel >= 1 && PlayerData.instance.curLevel <= 25)
		{
			if (LorroFenAdManager.Instance.HasVideo("try1") && GameDataManager.GetTestDriveTime() > 0)
			{
				AdManager.instance.curAd.OnEvent("try1_showAD");
				AdManager.instance.PlayLorroFenVideo(1, "try1", (int onfinish) =>
				{
					// The static flags are set before LoadLevel so the loaded level can read which
					// car to use.
					GaragePanel.IsTryUseCar = true;
					GaragePanel.TryUseCarId = 5;
					OnSetActiveFalse();
					GameDataManager.CutTestDriveTime();
					LevelManager.instance.LoadLevel(_levelInfo);
					// Storing "now" makes CulFeichiCoolSecond equal the full interval, which
					// disables the buttons until it counts down.
					PlayerPrefs.SetInt(PlayerData.Feichi_Interval_Time, GetTimeNowTimeStamp());
					AdManager.instance.curAd.OnEvent("try1_finishAD");
				}, (int failed) =>
				{


				});

			}
		}
		//裂行
		else if (PlayerData.instance.curLevel >= 26 && PlayerData.instance.curLevel <= 38)
		{
			if (LorroFenAdManager.Instance.HasVideo("try1") && GameDataManager.GetTestDriveTime() > 0)
			{
				AdManager.instance.curAd.OnEvent("try1_showAD");
				AdManager.instance.PlayLorroFenVideo(1, "try1", (int onfinish) =>
				{
					GaragePanel.IsTryUseCar = true;
					GaragePanel.TryUseCarId = 9;
					OnSetActiveFalse();
					GameDataManager.CutTestDriveTime();
					LevelManager.instance.LoadLevel(_levelInfo);
					PlayerPrefs.SetInt(PlayerData.Liexing_Interval_Time, GetTimeNowTimeStamp());
					AdManager.instance.curAd.OnEvent("try1_finishAD");
				}, (int failed) =>
				{


				});

			}
		}
		//驰爽
		else if (PlayerData.instance.curLevel >= 39 && PlayerData.instance.curLevel <= 60)
		{
			if (LorroFenAdManager.Instance.HasVideo("try1") && GameDataManager.GetTestDriveTime() > 0)
			{
				AdManager.instance.curAd.OnEvent("try1_showAD");
				AdManager.instance.PlayLorroFenVideo(1, "try1", (int onfinish) =>
				{
					GaragePanel.IsTryUseCar = true;
					GaragePanel.TryUseCarId = 10;
					OnSetActiveFalse();
					GameDataManager.CutTestDriveTime();
					LevelManager.instance.LoadLevel(_levelInfo);
					PlayerPrefs.SetInt(PlayerData.Chishuan_Interval_Time, GetTimeNowTimeStamp());
					AdManager.instance.curAd.OnEvent("try1_finishAD");
				}, (int failed) =>
				{


				});

			}
		}

	}
	public void RefreshShow()
	{
		// When the level is outside 1–60 or no test drives remain, no branch runs and the widgets
		// keep their last state.
		if (PlayerData.instance.curLevel >= 1 && PlayerData.instance.curLevel <= 25 && GameDataManager.GetTestDriveTime() > 0)
		{
			Car.sprite = Resources.Load("MotorImg/one", typeof(Sprite)) as Sprite;
			if (CulFeichiCoolSecond <= 0)
			{
				BtnTry.interactable = true;
				btnTrytwo.interactable = true;
				Testdrive.SetActive(true);
				Countdown.SetActive(false);
				CarName.text = "飞驰";
			}
			else
			{
				BtnTry.interactable = false;
				btnTrytwo.interactable = false;
				Testdrive.SetActive(false);
				Countdown.SetActive(true);
				IscanTry.text = FormatTime(CulFeichiCoolSecond);
				CarName.text = "飞驰";
			}

		}
		//裂行
		else if (PlayerData.instance.curLevel >= 26 && PlayerData.instance.curLevel <= 38 && GameDataManager.GetTestDriveTime() > 0)
		{
			Car.sprite = Resources.Load("MotorImg/two", typeof(Sprite)) as Sprite;
			if (CulLiexingCoolSecond <= 0)
			{
				BtnTry.interactable = true;
				btnTrytwo.interactable = true;
				Testdrive.SetActive(true);
				Countdown.SetActive(false);
				CarName.text = "裂行";
			}
			else
			{
				BtnTry.interactable = false;
				btnTrytwo.interactable = false;
				Testdrive.SetActive(false);
				Countdown.SetActive(true);
				IscanTry.text = FormatTime(CulLiexingCoolSecond);
				CarName.text = "裂行";
			}

		}
		//驰爽
		else if (PlayerData.instance.curLevel >= 39 && PlayerData.instance.curLevel <= 60 && GameDataManager.GetTestDriveTime() > 0)
		{
			Car.sprite = Resources.Load("MotorImg/three", typeof(Sprite)) as Sprite;
			if (CulChishuangCoolSucond <= 0)
			{
				BtnTry.interactable = true;
				btnTrytwo.interactable = true;
				Testdrive.SetActive(true);
				Countdown.SetActive(false);
				CarName.text = "驰爽";
			}
			else
			{
				BtnTry.interactable = false;
				btnTrytwo.interactable = false;
				Testdrive.SetActive(false);
				Countdown.SetActive(true);
				IscanTry.text = FormatTime(CulChishuangCoolSucond);
				CarName.text = "驰爽";
			}

		}
	}
	#region//飞驰冷却

	public static int ConvertDateTimeToTimeStamp(DateTime time)
	{
		// The 1970 epoch is converted to local time so that subtracting it from the local
		// DateTime.Now gives Unix-style seconds, cast to int.
		DateTime epoch = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		return (int)(time - epoch).TotalSeconds;
	}
	public static int GetTimeNowTimeStamp()
	{
		return ConvertDateTimeToTimeStamp(DateTime.Now);
	}

	public int FeichiCoolTime()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so a car never tried gives a very large
		// elapsed time and no cooldown.
		int t = GetTimeNowTimeStamp() - PlayerPrefs.GetInt(PlayerData.Feichi_Interval_Time);
		return t;
	}
	public int CulFeichiCoolSecond
	{
		get
		{
			// Remaining seconds, clamped to the interval; with an interval of 600 and a stamp 100
			// seconds old this gives 500, and once 600 or more seconds have passed it gives 0.
			return Mathf.Clamp(PlayerData.FeichiIntervalTime - FeichiCoolTime(), 0, PlayerData.FeichiIntervalTime);
		}
	}
	public int LiexingCoolTime()
	{
		int t = GetTimeNowTimeStamp() - PlayerPrefs.GetInt(PlayerData.Liexing_Interval_Time);
		return t;
	}
	public int CulLiexingCoolSecond
	{
		get
		{
			return Mathf.Clamp(PlayerData.LiexingIntervalTime - LiexingCoolTime(), 0, PlayerData.LiexingIntervalTime);
		}
	}

	public int ChishuangCoolTime()
	{
		int t = GetTimeNowTimeStamp() - PlayerPrefs.GetInt(PlayerData.Chishuan_Interval_Time);
		return t;
	}
	public int CulChishuangCoolSucond
	{
		get
		{
			return Mathf.Clamp(PlayerData.ChishuanIntervalTime - ChishuangCoolTime(), 0, PlayerData.ChishuanIntervalTime);
		}
	}

	/// <summary>
	/// Formats seconds as hh:mm:ss with two-digit zero padding; 3725 becomes 62 minutes and 5
	/// seconds, then 1 hour and 2 minutes, giving "01:02:05".
	/// </summary>
	public string FormatTime(int inputTime)
	{
		int hh = 0;
		int mm = 0;
		int ss = inputTime;
		if (ss >= 60)
		{
			mm = ss / 60;
			ss = ss % 60;
		}
		if (mm >= 60)
		{
			hh = mm / 60;
			mm = mm % 60;
		}
		// Hours are not wrapped, so 100 or more hours print with three or more digits.
		string hhString = hh < 10 ? "0" + hh : hh.ToString();
		string mmString = mm < 10 ? "0" + mm : mm.ToString();
		string ssString = ss < 10 ? "0" + ss : ss.ToString();
		return hhString + ":" + mmString + ":" + ssString;
	}
	#endregion
	/// <summary>
	/// Both branches set the same state; only the level is stored for later loading.
	/// </summary>
	public void SetInfo(LevelInfo level, bool isimpossible)
	{
		_levelInfo = level;
		if (isimpossible)
		{
			impos.SetActive(false);
			diff.SetActive(true);
		}
		else
		{
			impos.SetActive(false);
			diff.SetActive(true);
		}
	}
	public void OnToggleShow()
	{

		SoundManger.instance.PlayClickSound();
	}
	public void OnGarage()
	{


		OnClose();

		UIController.instance.OpenGaragePanelT();
	}
	/// <summary>
	/// Closes first, then hides the newbie effect and loads the stored level without a test car.
	/// </summary>
	public void OnPlayAnyway()
	{

		OnClose();
		MainPanel.instance.newbieEffectObj.SetActive(false);
		LevelManager.instance.LoadLevel(_levelInfo);
	}
	/// <summary>
	/// Same teardown as OnSetActiveFalse, plus a click sound.
	/// </summary>
	public void OnClose()
	{


		//隐藏
		LorroFenSdkManager.Instance.CurLorroFenSdk.HideNative();
		SoundManger.instance.PlayClickSound();
		OnDestroy();

	}
	public void OnSetActiveFalse()
	{
		LorroFenSdkManager.Instance.CurLorroFenSdk.HideNative();
		OnDestroy();
	}
}
