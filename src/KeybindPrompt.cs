/*
 * Shows the key bound to one action as "[key]", rebuilt every frame so a rebinding appears at
 * once.
 */
using UnityEngine;
using TMPro;

public class KeybindPrompt : MonoBehaviour
{
    public InputMap action;
    TMP_Text prompt;
    void Awake()
    {
        prompt = GetComponent<TMP_Text>();
    }

    void Update()
    {
        prompt.text = "[" + AssetDB.OverrideKeyString(AssetDB.GetKBKey(action)) + "]";
    }
}
