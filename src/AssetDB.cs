using System;
using UnityEngine;

/// <summary>
/// The level list and the player's kept preferences: records, volumes and key bindings.
/// </summary>
public class AssetDB : SingletonPersist<AssetDB>
{
    [Serializable]
    public struct Prefs
    {
        public int runsCompleted;
        // -1 marks no record yet.
        public float bestTime;
        public int leastDeaths;
        // 0..10; the audio volume is a tenth of it.
        public int musicVol;
        public int soundVol;
        // One entry per InputMap value, in enum order, Pause last.
        public SerialKeyValuePair<InputMap, KeyCode>[] KBKeybindsInspector;
    }

    private const string PrefsKey = "prefs";

    public LevelData[] allLevels;
    public Prefs prefs;

    private void Awake()
    {
        Startup(this);
    }

    protected override void RunOnce()
    {
        if (PlayerPrefs.HasKey(PrefsKey))
        {
            prefs = JsonUtility.FromJson<Prefs>(PlayerPrefs.GetString(PrefsKey));
            return;
        }

        prefs.runsCompleted = 0;
        prefs.bestTime = -1;
        prefs.leastDeaths = -1;
        prefs.musicVol = 10;
        prefs.soundVol = 10;
        ResetKBKeys(InputPreset.ArrowKeys);
    }

    public void SavePrefs()
    {
        PlayerPrefs.SetString(PrefsKey, JsonUtility.ToJson(prefs));
        PlayerPrefs.Save();
    }

    public static KeyCode GetKBKey(InputMap action)
    {
        return Array.Find(_.prefs.KBKeybindsInspector, bind => bind.key == action).val;
    }

    public void SetKBKey(InputMap action, KeyCode key)
    {
        int i = Array.FindIndex(prefs.KBKeybindsInspector, bind => bind.key == action);
        prefs.KBKeybindsInspector[i].val = key;
    }

    /// <summary>
    /// Both presets share the action keys and differ only in the movement keys.
    /// </summary>
    public void ResetKBKeys(InputPreset preset)
    {
        bool arrows = preset == InputPreset.ArrowKeys;
        prefs.KBKeybindsInspector = new[]
        {
            Bind(InputMap.Up, arrows ? KeyCode.UpArrow : KeyCode.W),
            Bind(InputMap.Down, arrows ? KeyCode.DownArrow : KeyCode.S),
            Bind(InputMap.Left, arrows ? KeyCode.LeftArrow : KeyCode.A),
            Bind(InputMap.Right, arrows ? KeyCode.RightArrow : KeyCode.D),
            Bind(InputMap.Jump, KeyCode.Space),
            Bind(InputMap.Toggle, KeyCode.Z),
            Bind(InputMap.Dash, KeyCode.X),
            Bind(InputMap.Pause, KeyCode.Escape),
        };
    }

    private static SerialKeyValuePair<InputMap, KeyCode> Bind(InputMap action, KeyCode key)
    {
        return new SerialKeyValuePair<InputMap, KeyCode> { key = action, val = key };
    }

    /// <summary>
    /// The text shown for a key: short names for keys whose own names read poorly, for example
    /// "Up" for UpArrow and "1" for Alpha1.
    /// </summary>
    public static string OverrideKeyString(KeyCode key)
    {
        if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9)
            return (key - KeyCode.Alpha0).ToString();
        if (key >= KeyCode.Keypad0 && key <= KeyCode.Keypad9)
            return "Num" + (key - KeyCode.Keypad0);

        switch (key)
        {
            case KeyCode.UpArrow: return "Up";
            case KeyCode.DownArrow: return "Down";
            case KeyCode.LeftArrow: return "Left";
            case KeyCode.RightArrow: return "Right";
            case KeyCode.Return: return "Enter";
            case KeyCode.Mouse0: return "LMB";
            case KeyCode.Mouse1: return "RMB";
            case KeyCode.Mouse2: return "MMB";
            default: return key.ToString();
        }
    }
}
