using System;
using UnityEngine;

/// <summary>
/// The first run's tutorial: its tips show one after another (OnNext goes on). The last tip brings
/// up the cars to overtake; going on from it sets them moving, ends the tutorial for good (newBie),
/// hides it, lets the run go and calls onEnd.
/// </summary>
public class UINewBie : MonoBehaviour
{
    public Action onEnd;
    public GameObject[] steps;

    private int _step;

    void OnEnable()
    {
        _step = 0;
        ShowStep();
    }

    public void OnNext()
    {
        SoundManger.instance.PlayClickSound();
        _step++;
        if (_step < steps.Length)
        {
            ShowStep();
            return;
        }
        LevelManager.instance.PlayCar();
        PlayerData.instance.newBie = false;
        gameObject.SetActive(false);
        GameStateManager.state = GameState.Running;
        if (onEnd != null)
        {
            onEnd();
        }
    }

    void ShowStep()
    {
        for (int i = 0; i < steps.Length; i++)
        {
            steps[i].SetActive(i == _step);
        }
        if (_step == steps.Length - 1)
        {
            LevelManager.instance.ShowCarsNewBieStep();
        }
    }
}
