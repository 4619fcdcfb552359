/*
 * Top menu module: wires Play to start a run and the quit prompt's confirm to close the
 * application, selects the first element for keyboard navigation, shows saved best stats, and
 * hides the volume object while the menu is enabled.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MenuNavigation : UIMainModule {
    public GameObject volume;
    public TMP_Text scoreboard;
    public Button play;
    public ExitPrompt quit;

    public override void Awake() {
        base.Awake();

        play.onClick.AddListener(() => { GameManager.StartRun(); });
        quit.confirmAction.onClick.AddListener(() => { QuitGame(); });
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        play.onClick = null;
        quit.confirmAction.onClick = null;
    }

    public override void Start() {
        base.Start();

        EventSystem.current.firstSelectedGameObject = firstSelected;
        // Clearing first means selecting firstSelected always fires its select event, even if it
        // was already selected.
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(firstSelected);
    }

    public override void OnEnable() {
        base.OnEnable();

        // With no completed runs the board is blank; otherwise a best time of 75.25 seconds reads
        // 1:15:250.
        if (SingletonPersist<AssetDB>._.prefs.runsCompleted == 0) scoreboard.text = "";
        else {
            var ts = TimeSpan.FromSeconds(SingletonPersist<AssetDB>._.prefs.bestTime);

            scoreboard.text = $"Best time: {(int)ts.TotalMinutes:0}:{ts.Seconds:00}:{ts.Milliseconds:000}" +
                              $"\nLeast deaths: {SingletonPersist<AssetDB>._.prefs.leastDeaths}" +
                              $"\nRuns Completed: {SingletonPersist<AssetDB>._.prefs.runsCompleted}";
        }

        volume.SetActive(false);
    }

    private void OnDisable() {
        if (volume != null) {
            volume.SetActive(true);
        }
    }


    public void QuitGame() {
        Application.Quit();
    }
}
