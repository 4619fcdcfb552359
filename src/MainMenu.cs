/*
 * Awake resets the level id to -1, marks the game paused and restores normal time scale; Start
 * adds a click sound to every button found in Awake, and the Pause key leaves the current page.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
    public MenuNavigation navigation;
    private Button[] allButtons;

    public void Awake() {
        SingletonPersist<GameManager>._.levelId = -1;
        GameManager.isPaused = true;
        Time.timeScale = 1f;

        allButtons = GetComponentsInChildren<Button>();
    }

    private void Start() {
        foreach (var btn in allButtons) {
            btn.onClick.AddListener(
                () => { AudioManager.PlayButtonPressSound(); });
        }
    }

    private void OnDestroy() {
        foreach (var btn in allButtons) btn.onClick = null;
    }

    private void Update() {
        if (Input.GetKeyDown(AssetDB.GetKBKey(InputMap.Pause))) {
            navigation.ExitPage();
        }
    }
}
