/*
 * Keyboard rebinding screen: Awake builds one InputKey row per stored binding except Pause, a row
 * click selects it, and Update then captures the next key or mouse press and saves it through
 * AssetDB. The Pause key cancels a pending rebind, preset buttons reset every binding, and
 * CancelSelection redraws the rows from stored prefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KeymapScreen : UISubmodule {
    public Button preset1;
    public Button preset2;
    public InputKey inputKeyPrefab;
    public List<InputKey> keySettings;


    private GridLayoutGroup grid;

    public override void Awake() {
        base.Awake();

        grid = GetComponentInChildren<GridLayoutGroup>();
        SetupKeySettings();
        preset1.onClick.AddListener(() => { _ResetKeybinds(InputPreset.ArrowKeys); });
        preset2.onClick.AddListener(() => { _ResetKeybinds(InputPreset.WASD); });
    }

    private void OnDisable() {
        CancelSelection();
        // Any pending rebind is dropped, and the GameObject is switched off too, even when only
        // this component was disabled.
        gameObject.SetActive(false);
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        preset1.onClick = null;
        preset2.onClick = null;
    }

    private bool isReadingInput;
    private bool isSelected;
    private int selectedId;

    private void Update() {
        if (!isReadingInput) {
            // Reading starts on a later frame with no fresh Return press, so the Return that
            // submitted the row button is not taken as the new key.
            if (isSelected && !Input.GetKeyDown(KeyCode.Return)) {
                isReadingInput = true;
            }

            return;
        }

        if (Input.GetKeyDown(AssetDB.GetKBKey(InputMap.Pause))) {
            CancelSelection();
            return;
        }

        // Checks every KeyCode; once one is confirmed, isReadingInput is false, so later matches
        // in the same frame are ignored and the first in enum order wins. Left mouse binds on
        // release rather than press.
        foreach (KeyCode k in Enum.GetValues(typeof(KeyCode))) {
            if (k == KeyCode.Mouse0) {
                if (Input.GetMouseButtonUp(0))
                    ConfirmKeybind(selectedId, k);
                continue;
            }

            if (Input.GetKeyDown(k))
                ConfirmKeybind(selectedId, k);
        }
    }

    private void SetupKeySettings() {
        foreach (var setting in SingletonPersist<AssetDB>._.prefs.KBKeybindsInspector) {
            if (setting.key == InputMap.Pause) continue;

            var instanced = Instantiate(inputKeyPrefab, grid.transform);
            instanced.SetupBtn(this, setting.key, keySettings.Count);
            instanced.DisplayText(setting.val.ToString());
            keySettings.Add(instanced);
        }

        // Links the preset buttons down to the first row and the back button up to the last, so at
        // least one non-Pause binding must exist.
        var nav1 = preset1.navigation;
        nav1.selectOnDown = keySettings[0].btn;
        preset1.navigation = nav1;
        
        var nav2 = preset2.navigation;
        nav2.selectOnDown = keySettings[0].btn;
        preset2.navigation = nav2;
        
        var nav3 = back.navigation;
        nav3.selectOnUp = keySettings[^1].btn;
        back.navigation = nav3;
    }

    public void _OnSelectKeybind(int id) {
        // A second click while a row is awaiting a key is ignored.
        if (isSelected) return;

        if (isReadingInput && selectedId != id) CancelSelection();

        isSelected = true;
        selectedId = id;
        keySettings[id].value.text = "Press a button";
        
        // Navigation is turned off on the chosen row, so arrow keys pressed as the new binding do
        // not move UI focus.
        var nav = keySettings[id].btn.navigation;
        nav.mode = Navigation.Mode.None;
        keySettings[id].btn.navigation = nav;
    }

    private void _ResetKeybinds(InputPreset preset) {
        SingletonPersist<AssetDB>._.ResetKBKeys(preset);
        SingletonPersist<AssetDB>._.SavePrefs();
        CancelSelection();
    }

    private void ConfirmKeybind(int id, KeyCode val) {
        if (!isReadingInput) return;

        isReadingInput = false;
        isSelected = false;

        SingletonPersist<AssetDB>._.SetKBKey(keySettings[id].inputMap, val);
        keySettings[id].DisplayText(AssetDB.OverrideKeyString(val));
        SingletonPersist<AssetDB>._.SavePrefs();
        keySettings[id].btn.navigation = Navigation.defaultNavigation;
    }

    private void CancelSelection() {
        isReadingInput = false;
        isSelected = false;

        for (int i = 0; i < keySettings.Count; i++) {
            keySettings[i].DisplayText(
                AssetDB.OverrideKeyString(SingletonPersist<AssetDB>._.prefs.KBKeybindsInspector[i].val));
            keySettings[i].btn.navigation = Navigation.defaultNavigation;
        }
    }
}
