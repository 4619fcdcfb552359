/*
 * Once, in Start, replaces each [i] placeholder in the attached text with the bracketed key bound
 * to actions[i]; later rebinds do not change the text.
 */
using UnityEngine;
using TMPro;

public class KeybindTextSetter : MonoBehaviour
{
    [Tooltip("Text input replaced by actions.\nExample:\n'Press [0], [1]' in TMP will be replaced with\n'Press [Up], [Down]'")]
    public InputMap[] actions;
    TMP_Text prompt;
    void Start()
    {
        prompt = GetComponent<TMP_Text>();
        var txt = prompt.text;
        for(int i = 0; i < actions.Length; i++)
        {
            txt = txt.Replace($"[{i}]", "[" + AssetDB.OverrideKeyString(AssetDB.GetKBKey(actions[i])) + "]");
        }
        prompt.text = txt;
    }
}
