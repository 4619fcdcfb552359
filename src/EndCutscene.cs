/*
 * After a complete run, updates the saved stats (runs completed, best time, fewest deaths) from
 * GameManager, saves them and appends this run's time and deaths to the end text; finishing the
 * cutscene returns to the menu.
 */
using System;
using TMPro;
using UnityEngine;

public class EndCutscene : Cutscene {
    public TMP_Text endText;

    private void OnEnable() {
        if (SingletonPersist<GameManager>._.isCompleteRun) {
            var prefs = SingletonPersist<AssetDB>._.prefs;
            prefs.runsCompleted++;
            // A stored value of -1 is always replaced, as is any larger one.
            if (prefs.bestTime > SingletonPersist<GameManager>._.runTime || prefs.bestTime == -1) {
                prefs.bestTime = SingletonPersist<GameManager>._.runTime;
            }

            if (prefs.leastDeaths > SingletonPersist<GameManager>._.deathCount || prefs.leastDeaths == -1) {
                prefs.leastDeaths = SingletonPersist<GameManager>._.deathCount;
            }

            // Written back so the update holds even if prefs is a value type, then saved.
            SingletonPersist<AssetDB>._.prefs = prefs;
            SingletonPersist<AssetDB>._.SavePrefs();

            var ts = TimeSpan.FromSeconds(SingletonPersist<GameManager>._.runTime);
            // A run of 125.5 seconds shows as 2:05:500.
            endText.text += "\n" + $"\nTotal time: {(int)ts.TotalMinutes:0}:{ts.Seconds:00}:{ts.Milliseconds:000}" +
                            $"\nTotal deaths: {SingletonPersist<GameManager>._.deathCount}";
        }
    }

    protected override void FinishCutscene() {
        base.FinishCutscene();
        GameManager.LoadMenu();
    }
}
