/*
 * Piggy-bank reward window: it reads GameDataManager.GetPiggyCount and shows it as a number, a
 * fill bar and up to 25 lit markers, and it unlocks six diamond purchases at counts 2, 6, 10, 12,
 * 16 and 25. Awake finds every button and marker by hierarchy path, disables all the buttons and
 * wires them to OnClick. Start then gathers the markers into an array and calls Refreshstate,
 * which re-enables only the tiers reached and not yet bought. A purchase in OnClick spends
 * PlayerData.instance.diamond, sets the matching PiggyBankBuy flag so Refreshstate keeps that
 * button off later, grants the reward and shows the shared success or failure window.
 */
using ClientCore;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PiggybankPanel : WWindow
{
    /// <summary>
    /// Purchase buttons for the tiers at counts 2, 6, 10, 12, 16 and 25, looked up under Bg/Level2
    /// through Bg/Level25 in Awake.
    /// </summary>
    Button btnone;
    Button btntwo;
    Button btnthree;
    Button btnfour;
    Button btnfive;
    Button btnsix;
    bool IsBuyOne;
    bool IsBuyTwo;
    bool IsBuyThree;
    bool IsBuyFour;
    bool IsBuyFive;
    bool IsBuySix;

   /// <summary>
   /// Diamond cost per tier, indexed 0 to 5 in the same order as btnone to btnsix. OnClick needs
   /// the balance to be strictly above the entry, so a player with 20 diamonds is refused the third
   /// tier (20) but can buy the second (10).
   /// </summary>
   public int [] price={5,10,20,25,30,35};





    

    /// <summary>
    /// Fill markers Image through Image24 under Bg/jindutiao/WhiteBack; Start packs them into
    /// markers in this order, so index i is lit once the count is above i.
    /// </summary>
    GameObject one;
    GameObject two;
    GameObject three;
    GameObject four;
    GameObject five;
    GameObject six;
    GameObject senven;
    GameObject eight;
    GameObject nine;
    GameObject ten;
    GameObject eleven;
    GameObject twelve;
    GameObject thirteen;
    GameObject fourteen;
    GameObject fifteen;
    GameObject sixteen;
    GameObject seventeen;
    GameObject eighteen;
    GameObject nineteen;
    GameObject twenty;
    GameObject twentyone;
    GameObject twentytwo;
    GameObject twentythree;
    GameObject twentyfour;
    GameObject twentyfive;
    /// <summary>
    /// Fill image whose fillAmount Refreshstate sets from the piggy count.
    /// </summary>
    Image progressBar;
    /// <summary>
    /// Null until Start fills it, so Refreshstate cannot run before Start.
    /// </summary>
    GameObject[] markers;
    Text countText;
    /// <summary>
    /// Count at which the progress bar is full and the sixth purchase unlocks; the markers array also
    /// holds 25 markers.
    /// </summary>
    const int upperlimit = 25;




    /// <summary>
    /// Runs before Start, so all lookups and listeners exist when Refreshstate first runs. Every
    /// transform.Find path must exist in the window's hierarchy, or the GetComponent or gameObject
    /// call on the null result throws.
    /// </summary>
    void Awake()
    {
      
        btnone = transform.Find("Bg/Level2/Cash_Button").GetComponent<Button>();
        btntwo = transform.Find("Bg/Level6/Cash_Button").GetComponent<Button>();
        btnthree = transform.Find("Bg/Level10/Cash_Button").GetComponent<Button>();
        btnfour = transform.Find("Bg/Level12/Cash_Button").GetComponent<Button>();
        btnfive = transform.Find("Bg/Level16/Cash_Button").GetComponent<Button>();
        btnsix = transform.Find("Bg/Level25/Cash_Button").GetComponent<Button>();
        countText =transform.Find("Bg/jindu_Text/Text").GetComponent<Text>();

          one = transform.Find("Bg/jindutiao/WhiteBack/Image/Image").gameObject;
        two = transform.Find("Bg/jindutiao/WhiteBack/Image1/Image").gameObject;
        three = transform.Find("Bg/jindutiao/WhiteBack/Image2/Image").gameObject;
        four = transform.Find("Bg/jindutiao/WhiteBack/Image3/Image").gameObject;
        five = transform.Find("Bg/jindutiao/WhiteBack/Image4/Image").gameObject;
        six = transform.Find("Bg/jindutiao/WhiteBack/Image5/Image").gameObject;
        senven = transform.Find("Bg/jindutiao/WhiteBack/Image6/Image").gameObject;
        eight = transform.Find("Bg/jindutiao/WhiteBack/Image7/Image").gameObject;
        nine = transform.Find("Bg/jindutiao/WhiteBack/Image8/Image").gameObject;
        ten = transform.Find("Bg/jindutiao/WhiteBack/Image9/Image").gameObject;
        eleven = transform.Find("Bg/jindutiao/WhiteBack/Image10/Image").gameObject;
        twelve = transform.Find("Bg/jindutiao/WhiteBack/Image11/Image").gameObject;
        thirteen = transform.Find("Bg/jindutiao/WhiteBack/Image12/Image").gameObject;
        fourteen = transform.Find("Bg/jindutiao/WhiteBack/Image13/Image").gameObject;
        fifteen = transform.Find("Bg/jindutiao/WhiteBack/Image14/Image").gameObject;
        sixteen = transform.Find("Bg/jindutiao/WhiteBack/Image15/Image").gameObject;
        seventeen = transform.Find("Bg/jindutiao/WhiteBack/Image16/Image").gameObject;
        eighteen = transform.Find("Bg/jindutiao/WhiteBack/Image17/Image").gameObject;
        nineteen = transform.Find("Bg/jindutiao/WhiteBack/Image18/Image").gameObject;
        twenty = transform.Find("Bg/jindutiao/WhiteBack/Image19/Image").gameObject;
        twentyone = transform.Find("Bg/jindutiao/WhiteBack/Image20/Image").gameObject;
        twentytwo = transform.Find("Bg/jindutiao/WhiteBack/Image21/Image").gameObject;
        twentythree = transform.Find("Bg/jindutiao/WhiteBack/Image22/Image").gameObject;
        twentyfour = transform.Find("Bg/jindutiao/WhiteBack/Image23/Image").gameObject;
        twentyfive = transform.Find("Bg/jindutiao/WhiteBack/Image24/Image").gameObject;
        progressBar = transform.Find("Bg/jindutiao/WhiteBack/jin").GetComponent<Image>();

        // All buttons start disabled. Refreshstate only ever sets interactable to true, so this
        // step is what keeps unreached and already bought tiers locked.
        btnone.interactable = false;
        btntwo.interactable = false;
        btnthree.interactable = false;
        btnfour.interactable = false;
        btnfive.interactable = false;
        btnsix.interactable = false;
   
        // Each listener passes its own button, so OnClick can tell the tiers apart by comparing
        // references.
        btnone.onClick.AddListener(delegate{OnClick(btnone);});
        btntwo.onClick.AddListener(delegate{ OnClick(btntwo); });
        btnthree.onClick.AddListener(delegate { OnClick(btnthree); });             
        btnfour.onClick.AddListener(delegate { OnClick(btnfour); });
        btnfive.onClick.AddListener(delegate { OnClick(btnfive); });
        btnsix.onClick.AddListener(delegate { OnClick(btnsix); });

    }
    void Start()
    {
        // Built here from the fields Awake filled; Refreshstate indexes this array, so the array
        // must exist before that call.
        markers = new GameObject[] { one, two, three, four, five, six, senven, eight, nine, ten, eleven, twelve, thirteen, fourteen, fifteen, sixteen, seventeen, eighteen, nineteen, twenty, twentyone, twentytwo, twentythree, twentyfour, twentyfive };
        Refreshstate();

    }
    /// <summary>
    /// Every branch runs the same steps in order: check the balance, subtract the tier price, set
    /// the persistent PiggyBankBuy flag, grant the reward, disable the button and start Buysuccess.
    /// If the balance is too low, the failure window opens at once and nothing changes.
    /// </summary>
    public void OnClick(Button btn)
    {
      
        if (btn == btnone)
        {
          
            // Tier one costs 5 and gives 5000 gold; with 12 diamonds, 12 > 5 passes and 7 remain.
            if (PlayerData.instance.diamond>price[0])
            {

            PlayerData.instance.diamond -= price[0];
                PlayerData.instance.PiggyBankBuyOne = true;
                StartCoroutine(Buysuccess());
               
                btnone.interactable = false;
                PlayerData.instance.gold += 5000;

            }
            else
            {
                TSingleton<UIManagerT>.Singleton.ShowWindow("BuyGoldSucOrfail").GetGameObject().GetComponent<BillsGetGoldPanel>().ShowPayBack(false);
            }
        }
        else if (btn == btntwo)
        {
          

            if (PlayerData.instance.diamond > price[1])
            {
                PlayerData.instance.diamond -= price[1];
                PlayerData.instance.PiggyBankBuyTwo = true;

                    // Tier two's reward is the glove GloveManager returns for
                    // PlayerData.instance.GloveIdTwo.
                    PlayerData.instance.BuyGlove(GloveManager.instance.GetGloveInfo(PlayerData.instance.GloveIdTwo));
                
                btntwo.interactable = false;
                StartCoroutine(Buysuccess());


            }
            else
            {
                TSingleton<UIManagerT>.Singleton.ShowWindow("BuyGoldSucOrfail").GetGameObject().GetComponent<BillsGetGoldPanel>().ShowPayBack(false);
            }
        }
        else if (btn == btnthree)
        {
            
            if (PlayerData.instance.diamond > price[2])
            {
                PlayerData.instance.diamond -= price[2];
                PlayerData.instance.PiggyBankBuyThree = true;
                // Tier three's reward is the GameDataManager.ResetDoubleTime call.
                GameDataManager.ResetDoubleTime();
                btnthree.interactable = false; StartCoroutine(Buysuccess());

            }
            else
            {
                TSingleton<UIManagerT>.Singleton.ShowWindow("BuyGoldSucOrfail").GetGameObject().GetComponent<BillsGetGoldPanel>().ShowPayBack(false);
            }
        }
            
        else if (btn == btnfour)
        {
            
            if (PlayerData.instance.diamond > price[3])
            {
                PlayerData.instance.diamond -= price[3];
                PlayerData.instance.PiggyBankBuyFour = true;
                // Tier four's reward is one more addMotorLife.
                PlayerData.instance.addMotorLife++;
                btnfour.interactable = false; StartCoroutine(Buysuccess());

            }
            else
            {
                TSingleton<UIManagerT>.Singleton.ShowWindow("BuyGoldSucOrfail").GetGameObject().GetComponent<BillsGetGoldPanel>().ShowPayBack(false);
            }
        }
            else if (btn==btnfive)
        {
          
            if (PlayerData.instance.diamond > price[4])
            {
                PlayerData.instance.diamond -= price[4];
                PlayerData.instance.PiggyBankBuyFive = true;
                // Tier five's reward is 30000 gold.
                PlayerData.instance.gold += 30000;
                btnfive.interactable = false; StartCoroutine(Buysuccess());

            }
            else
            {
                TSingleton<UIManagerT>.Singleton.ShowWindow("BuyGoldSucOrfail").GetGameObject().GetComponent<BillsGetGoldPanel>().ShowPayBack(false);
            }
        }
        else if (btn==btnsix)
        {
           
            if (PlayerData.instance.diamond > price[5])
            {
                PlayerData.instance.diamond -= price[5];
                PlayerData.instance.PiggyBankBuySix = true;
                // The vehicle is granted only when buyDailyBike is false; in both cases the 35
                // diamonds are spent and the tier is marked bought.
                if (!PlayerData.instance.buyDailyBike)
                {

                    // Records the grant time in UTC before the purchase, and Save then persists it
                    // with the new vehicle; no other OnClick branch calls Save.
                    PlayerData.instance.takePiggyBikeTime = System.DateTime.UtcNow;
                    PlayerData.instance.Buy(VehicleManager.instance.GetVehicleInfo(5));
                    PlayerData.instance.Save();


                }
                btnsix.interactable = false;
                StartCoroutine(Buysuccess());

            }
            else
            {
                TSingleton<UIManagerT>.Singleton.ShowWindow("BuyGoldSucOrfail").GetGameObject().GetComponent<BillsGetGoldPanel>().ShowPayBack(false);
            }
        }
    }

    /// <summary>
    /// Waits 0.3 seconds of scaled game time before showing the success window; while
    /// Time.timeScale is 0 the wait does not end.
    /// </summary>
    IEnumerator Buysuccess()
    {
        yield return new WaitForSeconds(0.3f);
        TSingleton<UIManagerT>.Singleton.ShowWindow("BuyGoldSucOrfail").GetGameObject().GetComponent<BillsGetGoldPanel>().ShowPayBack(true);

    }
    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Plays the click sound and then hands off to OnDestroy; OnSetActiveFalse does the same
    /// without the sound.
    /// </summary>
    public  void OnClose()
    {
        
        SoundManger.instance.PlayClickSound();
        OnDestroy();
    }
    /// <summary>
    /// Brings the count text, bar, markers and buttons in line with the current piggy count and
    /// purchase flags; it can only turn markers and buttons on, so any that are already on stay on.
    /// </summary>
    public void Refreshstate()
    {

        // Counts above upperlimit are capped for display: the text shows 25 and the bar is full.
        if(GameDataManager.GetPiggyCount<=upperlimit)
        {
            countText.text = GameDataManager.GetPiggyCount.ToString();
            // Computes (count - 1) / 25: a count of 1 gives an empty bar, 13 gives 12/25 = 0.48,
            // and 25 gives 24/25 = 0.96, one step short of the full bar used above 25.
            progressBar.fillAmount =  (GameDataManager.GetPiggyCount-1) / 25f;
            Debug.Log(progressBar.fillAmount + "进度条长度");
        }
        else
        {
            progressBar.fillAmount =  1;
            countText.text = upperlimit.ToString();
        }
       
        // Lights markers[0] to markers[count-1], limited by the array length, so a count of 30
        // lights all 25.
        for (int i =0;i < GameDataManager.GetPiggyCount && i < markers.Length;i++)
        {
            markers[i].SetActive(true);
        }
        Debug.Log(GameDataManager.GetPiggyCount);
        // Each range enables every tier whose threshold has been reached, skipping tiers already
        // bought. The ranges are [2,6), [6,10), [10,12), [12,16), [16,25) and 25 upward, and a
        // count below 2 enables no button.
        if (GameDataManager.GetPiggyCount >= 2 && GameDataManager.GetPiggyCount < 6)
        {
            Debug.Log(!PlayerData.instance.PiggyBankBuyOne);
            if (!PlayerData.instance.PiggyBankBuyOne)
            {
                btnone.interactable = true;
               

            }
        }
        else if (GameDataManager.GetPiggyCount >= 6 && GameDataManager.GetPiggyCount < 10)
        {
           
            if (!PlayerData.instance.PiggyBankBuyTwo)
            {

                btntwo.interactable = true;

            }
            if (!PlayerData.instance.PiggyBankBuyOne)
            {
                btnone.interactable = true;


            }
        }
        else if (GameDataManager.GetPiggyCount >= 10 && GameDataManager.GetPiggyCount < 12)
        {
           
            if (!PlayerData.instance.PiggyBankBuyTwo)
            {

                btntwo.interactable = true;

            }
            if (!PlayerData.instance.PiggyBankBuyOne)
            {
                btnone.interactable = true;

            }

            if (!PlayerData.instance.PiggyBankBuyThree)
            {
                btnthree.interactable = true;

            }
        }
        else if (GameDataManager.GetPiggyCount >= 12 && GameDataManager.GetPiggyCount < 16)
        {
           
            if (!PlayerData.instance.PiggyBankBuyTwo)
            {

                btntwo.interactable = true;

            }
            if (!PlayerData.instance.PiggyBankBuyOne)
            {
                btnone.interactable = true;

            }

            if (!PlayerData.instance.PiggyBankBuyThree)
            {
                btnthree.interactable = true;

            }
            if (!PlayerData.instance.PiggyBankBuyFour)
            {
                btnfour.interactable = true;

            }
        }

        else if  (GameDataManager.GetPiggyCount >= 16 && GameDataManager.GetPiggyCount < upperlimit)
        {
         

            if (!PlayerData.instance.PiggyBankBuyTwo)
            {

                btntwo.interactable = true;

            }
            if (!PlayerData.instance.PiggyBankBuyOne)
            {
                btnone.interactable = true;

            }

            if (!PlayerData.instance.PiggyBankBuyThree)
            {
                btnthree.interactable = true;

            }
            if (!PlayerData.instance.PiggyBankBuyFour)
            {
                btnfour.interactable = true;

            }
            if (!PlayerData.instance.PiggyBankBuyFive)
            {
                btnfive.interactable = true;

            }
        }
        else if(GameDataManager.GetPiggyCount>= upperlimit)
        {
          

            if (!PlayerData.instance.PiggyBankBuyTwo)
            {

                btntwo.interactable = true;

            }
            if (!PlayerData.instance.PiggyBankBuyOne)
            {
                btnone.interactable = true;

            }

            if (!PlayerData.instance.PiggyBankBuyThree)
            {
                btnthree.interactable = true;

            }
            if (!PlayerData.instance.PiggyBankBuyFour)
            {
                btnfour.interactable = true;

            }
            if (!PlayerData.instance.PiggyBankBuyFive)
            {
                btnfive.interactable = true;

            }
            if (!PlayerData.instance.PiggyBankBuySix)
            {
                btnsix.interactable = true;

            }


        }
    }

    /// <summary>
    /// Closes the window the same way OnClose does, minus the click sound.
    /// </summary>
    public void OnSetActiveFalse()
    {
        OnDestroy();
    }
}
