/*
 * One keybinding row: shows an input's name and bound key, and reports clicks to KeymapScreen with
 * its id.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InputKey : MonoBehaviour {
    public TMP_Text key;
    public TMP_Text value;

    public InputMap inputMap;
    public int id;

    public Button btn;

    public void SetupBtn(KeymapScreen controller, InputMap input, int index) {
        // The lambda reads id when clicked, so the value set just below is what gets sent.
        btn.onClick.AddListener(() => { controller._OnSelectKeybind(id); });

        inputMap = input;
        id = index;

        key.text = input.ToString();
    }

    public void DisplayText(string valueText) {
        value.text = $"[{valueText}]";
    }

    private void OnDestroy() {
        btn.onClick = null;
    }
}
