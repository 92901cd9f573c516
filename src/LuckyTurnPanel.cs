/*
 * Runs a prize wheel that spins only after a rewarded video and then grants gold or diamonds. The
 * video's success callback registers ShowGet as the finish callback and calls OnStopClick, which
 * draws the prize and target angle and sets Prepared. Update spins the node clockwise, ramping up
 * speed over the first second. After _minTime seconds it eases the wheel onto EndAngle and fires
 * the finish callback. ShowGet then offers the plain and video-doubled claim buttons, and either
 * one pays once and hides both.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LuckyTurnPanel : MonoBehaviour {

    public GameObject _luckyPanel;
    public Transform node;
    public Button btnStart;
    public Button BtnDoubleGet;
    public Button BtnGet;
    public Text showtext;

    public int velocity = 200;  // 加速阶段顺时针速率
    private readonly float AcceleateTime = 1.0f;  // 加速阶段时间

    public enum RewardType
    {
        coins,
        UScoins
    }

    public enum State
    {
        None,
        Start,      // 匀加速旋转
        Prepared,   // 匀速旋转，到达最短时间后进入 End
        End         // 逐渐停止到 EndAngle
    }

    private State _state;

    void Start()
    {
        showtext.text = "幸运转盘";
        CurState = State.None;
        BtnDoubleGet.gameObject.SetActive(false);
        BtnGet.gameObject.SetActive(false);
        if (LorroFenAdManager.Instance.HasVideo("turntable"))
            AdManager.instance.curAd.OnEvent("turntable_showUI");
       
    }
    public void OpenDrawPanel()
    {
        _luckyPanel.SetActive(true);
    }

    public void CloseDrawPanel()
    {
        _luckyPanel.SetActive(false);
    }

    /// <summary>
    /// btnStart.enabled is true only in None, so a new spin cannot be started while the wheel
    /// moves. Only this class can change the state.
    /// </summary>
    public State CurState
    {
        private set
        {
            _state = value;
            switch (value)
            {
                case State.None:
                    btnStart.enabled = true;
                    break;
                case State.Start:
                    btnStart.enabled = false;
                    break;
                case State.Prepared:
                    btnStart.enabled = false;
                    break;
                case State.End:
                    btnStart.enabled = false;
                    break;
            }
        }
        get
        {
            return _state;
        }
    }
    private float _endAngle;
    public float EndAngle
    {
        get
        {
            return _endAngle;
        }
        set
        {
            // Any input is normalised to [0, 360), then two full turns are subtracted, giving a
            // target in [-720, -360). For example 124 becomes -596, which Euler renders as the
            // same 124 degrees. The starting angle lies in (-360, 0], so the wheel always eases
            // clockwise, by at most 720 more degrees.
            _endAngle = Mathf.Abs(value);
            print("End Angle: " + value);
            _endAngle = _endAngle % 360f;
            _endAngle = _endAngle - 360f * 2;
        }
    }
    private float _curAngle;
    private float _time;
    private float _factor;

    private RewardType _rewardType;
    private int Coins;
    private int USCoins;
    void Update()
    {
        if (CurState == State.None)
            return;
        // _time is reset only in the video success callback, and it drives both the acceleration
        // ramp and the _minTime cutoff.
        _time += Time.deltaTime;
        if (CurState == State.End)
        {
            float speed = 2f;
            // Lerp with Time.deltaTime * 2 closes about 2·dt of the remaining gap each frame,
            // which makes an ease-out. At 60 fps a 336-degree gap shrinks by about 11 degrees on
            // the first frame.
            _curAngle = Mathf.Lerp(_curAngle, EndAngle, Time.deltaTime * speed);
            node.rotation = Quaternion.Euler(0, 0, _curAngle);
            if (Mathf.Abs(_curAngle - EndAngle) <= 1f)
            {
                CurState = State.None;
                // The lerp never quite reaches its target, so the one-degree tolerance is what
                // ends the spin. Nulling OnFinish keeps the next spin's += from stacking a second
                // ShowGet.
                if (OnFinish != null)
                {
                    OnFinish();
                    OnFinish = null;
                }
            }
        }
        else
        {
            // _factor rises linearly from 0 to 1 over AcceleateTime. With velocity 200, half a
            // second in the wheel turns at 100 degrees per second. Rotating about Vector3.back is
            // clockwise on screen, and this branch serves both Start and Prepared.
            _factor = _time / AcceleateTime;
            _factor = _factor > 1f ? 1f : _factor;
            node.Rotate(Vector3.back, _factor * velocity * Time.deltaTime, Space.World);
        }

        if (CurState == State.Prepared && _time > _minTime)
        {
            CurState = State.End;
            // Reading the node's current angle lets the ease-out start where the free spin left
            // off, with no visible jump.
            _curAngle = GetCurClockwiseAngle();
        }
    }

    public void OnStartClick()
    {
        AdManager.instance.curAd.OnEvent("turntable_touchUI");
        
        if (LorroFenAdManager.Instance.HasVideo("turntable"))
        {
            AdManager.instance.curAd.OnEvent("turntable_showAD");

            AdManager.instance.PlayLorroFenVideo(1, "turntable", (int succ) =>
            {               
                AdManager.instance.curAd.OnEvent("turntable_finishAD");
                // OnStopClick replaces Start with Prepared straight away, so the free spin runs in
                // Prepared.
                CurState = State.Start;
                _time = 0f;
                SetOnFinishCallback(ShowGet);
                btnStart.gameObject.SetActive(false);
                OnStopClick();
            },
              (int fail) =>
              {

              }
            );
        }    
    }

    private void ShowGet()
    {
        if (LorroFenAdManager.Instance.HasVideo("video_turntable1"))
        {
            BtnDoubleGet.gameObject.SetActive(true);
            AdManager.instance.curAd.OnEvent("turntable1_showUI");
        }                
        else
            BtnDoubleGet.gameObject.SetActive(false);
        // Get appears 3 s after the wheel stops, unless Double has paid by then. Double appears at
        // once, but only when a video is available.
        StartCoroutine(WaitShow());
    }
    IEnumerator WaitShow()
    {
        yield return new WaitForSeconds(3);
        BtnGet.gameObject.SetActive(true);
    }
    public void GetReward()
    {
        switch (_rewardType)
        {
            case RewardType.coins:
                PlayerData.instance.gold += Coins;
                Debug.Log(Coins);
                showtext.text = "恭喜获得" + Coins + "金币";
                break;
            case RewardType.UScoins:
                PlayerData.instance.diamond += USCoins;
                showtext.text = "恭喜获得" + USCoins + "钞票";
                Debug.Log(USCoins);
                break;
        }
        GameDataManager.RefreshDrawCount();
        BtnDoubleGet.gameObject.SetActive(false);
        BtnGet.gameObject.SetActive(false);
    }

    /// <summary>
    /// The doubled payout happens only on video success. Both buttons are then hidden, as in
    /// GetReward.
    /// </summary>
    public void GetDoubleReward()
    {
        AdManager.instance.curAd.OnEvent("turntable1_touchUI");
        if (LorroFenAdManager.Instance.HasVideo("video_turntable1"))
        {
            AdManager.instance.curAd.OnEvent("turntable1_showAD");
            
            AdManager.instance.PlayLorroFenVideo(1, "video_turntable1", (int succ) =>
            {
                AdManager.instance.curAd.OnEvent("turntable1_finishAD");
                
                switch (_rewardType)
                {
                    case RewardType.coins:
                        PlayerData.instance.gold += (Coins * 2);
                        showtext.text = "恭喜获得" + (Coins * 2) + "金币";
                        break;
                    case RewardType.UScoins:
                        PlayerData.instance.diamond += (USCoins * 2);
                        showtext.text = "恭喜获得" + (USCoins * 2) + "钞票";
                        break;
                }
                GameDataManager.RefreshDrawCount();
                StopAllCoroutines();
                BtnDoubleGet.gameObject.SetActive(false);
                BtnGet.gameObject.SetActive(false);
            },
       (int fail) =>
       {

       }
     );

        }
    }

    private void GetEndAngle()
    {
        // Random.Range with int arguments excludes the max, so roll is 1 to 100. Each of the ten
        // bands has a 10% chance.
        int roll = Random.Range(1, 101);
        if (0 < roll && roll <= 10 )
        {
            EndAngle = 124;
            Coins = 15000;
            _rewardType = RewardType.coins;
        }
        else if(10 < roll && roll <= 20)
        {
            EndAngle = 90;
            Coins = 400;
            _rewardType = RewardType.coins;
        }
        else if (20 < roll && roll <= 30)
        {
            EndAngle = 50;
            USCoins = 2;
            _rewardType = RewardType.UScoins;
        }       
        else if (30 < roll && roll <= 40)
        {
            EndAngle = 269;
            Coins = 2000;
            _rewardType = RewardType.coins;
        }
        else if (40 < roll && roll <= 50)
        {
            EndAngle = 161;
            Coins = 800;
            _rewardType = RewardType.coins;
        }
        else if (50 < roll && roll <= 60)
        {
            EndAngle = 199;
            USCoins = 4;
            _rewardType = RewardType.UScoins;
        }
        else if (60 < roll && roll <= 70)
        {
            EndAngle = 235;
            USCoins = 10;
            _rewardType = RewardType.UScoins;
        }
        else if (70 < roll && roll <= 80)
        {
            EndAngle = 307;
            USCoins = 20;
            _rewardType = RewardType.UScoins;
        }
        else if (80 < roll && roll <= 90)
        {
            EndAngle = 341;
            Coins = 8000;
            _rewardType = RewardType.coins;
        }
        else if (90 < roll && roll <= 100)
        {
            EndAngle = 18;
            USCoins = 1;
            _rewardType = RewardType.UScoins;
        }

    }
    private float GetCurClockwiseAngle()
    {
        // eulerAngles.z lies in [0, 360), and this maps it into (-360, 0]. For example z = 100
        // gives -260, the same orientation expressed as a clockwise angle.
        return ((-1 * (360f - node.eulerAngles.z)) % 360f);
    }

    private void OnStopClick()
    {
        try
        {
            Debug.Log("走几次");
            GetEndAngle();
        }
        catch
        {
            // On failure the setter turns 0 into -720, and the reward type and amounts keep their
            // previous values.
            EndAngle = 0f;
        }
        CurState = State.Prepared;
    }

    public delegate void OnFinishCallback();
    private event OnFinishCallback OnFinish;
    public void SetOnFinishCallback(OnFinishCallback onFinish)
    {
        OnFinish += onFinish;
    }

    // 幸运转盘自动结束时间
    private float _minTime = 5f;
}
