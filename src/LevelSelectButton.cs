/*
 * Level button: one with levelId -1 in the inspector starts a run, while others are set up with a
 * level index to load.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectButton : MonoBehaviour {
    public int levelId;
    public Button btn;
    public TMP_Text title;

    private void Awake() {
        if (levelId == -1) btn.onClick.AddListener(() => { GameManager.StartRun(); });
    }

    public void SetupBtn(int id, string text) {
        levelId = id;
        title.text = text;
        btn.onClick.AddListener(() => { GameManager.LoadLevel(levelId); });
    }

    private void OnDestroy() {
        btn.onClick = null;
    }
}
