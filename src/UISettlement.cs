using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The results of a run: won or lost, distance, time, overtakes, speed and opposite-lane streaks,
/// score, and the prize, which is paid times the gold settlement coefficient of the bike ridden (and,
/// for a won lucky task, times the lucky wheel's multiple) and counts as much experience.
/// Best distances of Endless and TimeTrial runs are kept. A win asks for a rating while the player
/// has not rated.
/// </summary>
public class UISettlement : MonoBehaviour
{
    public GameObject winGO;
    public GameObject loseGO;
    public Text txtDistance;
    public Text txtTime;
    public Text txtOverTake;
    public Text txtSpeedTime;
    public Text txtOppositeTime;
    public Text txtScore;
    public Text txtPrize;

    /// <summary>
    /// distance in km, times in seconds.
    /// </summary>
    public void Show(bool win, int prize, float distance, float time, int overTakeNum, float speedTime, float oppositeTime, float score)
    {
        gameObject.SetActive(true);
        winGO.SetActive(win);
        loseGO.SetActive(!win);
        txtDistance.text = distance.ToString("F2") + " 千米";
        txtTime.text = time.ToString("F1") + " 秒";
        txtOverTake.text = overTakeNum.ToString();
        txtSpeedTime.text = speedTime.ToString("F1") + " 秒";
        txtOppositeTime.text = oppositeTime.ToString("F1") + " 秒";
        txtScore.text = ((int)score).ToString();

        int bikeId = BikeControlEx.instance._curVehicleCfg.id;
        GoldSettlementInfo settlement = GoldSettlementManager.instance._goldSettlementInfoList.Find(info => info.id == bikeId);
        int multiple = win && PlayerData.instance.onLuckyTask ? PlayerData.instance.luckyMultiple : 1;
        int gold = (int)(prize * multiple * settlement.coefficient);
        txtPrize.text = gold.ToString();
        PlayerData.instance.gold += gold;
        PlayerData.instance.playerExp += gold;

        LevelType levelType = LevelManager.instance.curLevel.levelType;
        if (levelType == LevelType.Endless && distance > PlayerData.instance.bestDistance)
        {
            PlayerData.instance.bestDistance = distance;
        }
        else if (levelType == LevelType.TimeTrial && distance > PlayerData.instance.timetrialBestDistance)
        {
            PlayerData.instance.timetrialBestDistance = distance;
        }
        PlayerData.instance.Save();
        if (win && PlayerData.instance.canRate)
        {
            UIManager.instance.hud.ShowRate(true);
        }
    }

    /// <summary>
    /// The results' Next, shown with the win marks: the next career level.
    /// </summary>
    public void GoToNextLevel()
    {
        LevelManager.instance.GoToNextLevel();
    }
}
