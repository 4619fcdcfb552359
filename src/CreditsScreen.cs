/*
 * Credits panel whose button loads the end cutscene scene; its click listeners are dropped when
 * the panel is destroyed.
 */
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CreditsScreen : UISubmodule {
    public Button cutscene;

    public override void Awake() {
        base.Awake();

        cutscene.onClick.AddListener(() => { SceneManager.LoadScene("EndCutscene UNLOAD"); });
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        cutscene.onClick = null;
    }
}
