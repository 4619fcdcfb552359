/*
 * Pause menu root: resume hides the pause screen, retry hides it and kills the player, and
 * confirming the exit prompt loads the menu.
 */
using UnityEngine;
using UnityEngine.UI;

using CRT.PlayerStates;

public class PauseNavigation : UIMainModule
{
    public Button resume;
    public Button retry;
    public ExitPrompt menu;

    public override void Awake()
    {
        base.Awake();

        resume.onClick.AddListener(() =>
        {
            UI._.Unpause();
        });

        retry.onClick.AddListener(() =>
        {
            Retry();
        });

        menu.confirmAction.onClick.AddListener(() =>
        {
            GameManager.LoadMenu();
        });
    }

    public void Retry()
    {
        UI._.Unpause();
        // Unpause runs first, so the PauseScreen OnDisable clears isPaused before OnDeath is
        // called.
        Player._.OnDeath();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        resume.onClick = null;
        retry.onClick = null;
        menu.confirmAction.onClick = null;
    }
}
