/*
 * Persistent UI root: it adds a click sound to child buttons, starts unpaused, and toggles the
 * pause screen with the pause key unless pausing is disabled or the player is inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI : SingletonPersist<UI>
{
    public PauseScreen pauseScreen;
    internal bool disablePause;

    Button[] allButtons;
    private void Awake()
    {
        Startup(this);

        // Without includeInactive, buttons on objects that are inactive at Awake are not
        // collected.
        allButtons = GetComponentsInChildren<Button>();
    }

    private void Start()
    {
        Unpause();

        foreach (var btn in allButtons)
        {
            btn.onClick.AddListener(() =>
            {
                AudioManager.PlayButtonPressSound();
            });
        }
    }

    private void OnDestroy()
    {
        foreach (var btn in allButtons)
        {
            btn.onClick = null;
        }
    }

    public void Unpause()
    {
        pauseScreen.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (disablePause)
            return;
        if (Player._.currentState is CRT.PlayerStates.BaseInactiveState)
            return;

        if (Input.GetKeyDown(AssetDB.GetKBKey(InputMap.Pause)))
            pauseScreen.gameObject.SetActive(!GameManager.isPaused);
    }

}
