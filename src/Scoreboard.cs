/*
 * Shows the level name and signal bar, refreshed on each OnLevelAwake, and during a complete run a
 * time and death counter updated every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Scoreboard : MonoBehaviour
{
    public Sprite[] signalLevels = new Sprite[4];

    public GameObject container;
    public TMP_Text scoreboard;
    public TMP_Text levelCounter;
    public Image signalBar;

    void Start()
    {
        GameManager._.OnLevelAwake += UpdateLevel;
        UpdateLevel();
    }

    private void OnDestroy()
    {
        GameManager._.OnLevelAwake -= UpdateLevel;
    }

    void Update()
    {
        if (!GameManager._.isCompleteRun)
        {
            container.SetActive(false);
            scoreboard.text = "";
            return;
        }

        container.SetActive(true);
        var t = System.TimeSpan.FromSeconds(GameManager._.runTime);
        // For example, a runTime of 125.5 gives 2:05:500 above the death count.
        scoreboard.text = string.Format("{0:0}:{1:00}:{2:000}\n{3}", (int)t.TotalMinutes, t.Seconds, t.Milliseconds, GameManager._.deathCount);
    }

    void UpdateLevel()
    {
        // signalLevel indexes signalLevels, which has four entries by default, so it ranges from 0
        // to 3.
        signalBar.sprite = signalLevels[GameManager.CurrentLevel.signalLevel];
        levelCounter.text = GameManager.CurrentLevel.displayName;
    }
}
