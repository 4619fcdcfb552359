/*
 * Builds one button per level whose scene name does not start with "TR_", and on each enable
 * disables the button for the level GameManager is currently on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelSelectScreen : UISubmodule {
    public LevelSelectButton btnPrefab;
    private LevelSelectButton[] allBtns;

    private GridLayoutGroup grid;

    public override void Awake() {
        base.Awake();

        grid = GetComponentInChildren<GridLayoutGroup>();
        SetupLevelButtons();
    }

    public override void OnEnable() {
        base.OnEnable();

        SetInteractable();
    }

    private void SetupLevelButtons() {
        // Each level is paired with its allLevels index before filtering, so ids keep those
        // indices while labels count from 1: for levels A, TR_x, B the buttons read 1 and 2 and
        // load 0 and 2.
        var levelButtons =
            SingletonPersist<AssetDB>._.allLevels.Select((l, i) => new {level = l, index = i})
                .Where(le => !le.level.sceneName.StartsWith("TR_"));

        allBtns = new LevelSelectButton[levelButtons.Count()];

        for (int i = 0; i < levelButtons.Count(); i++) {
            int id = levelButtons.ElementAt(i).index;

            var instanced = Instantiate(btnPrefab, grid.transform);
            instanced.SetupBtn(id, (i + 1).ToString());

            allBtns[i] = instanced;
        }
    }

    private void SetInteractable() {
        //disable the current level's button to prevent re-loading it
        foreach (var btn in allBtns) {
            if (btn.levelId == SingletonPersist<GameManager>._.levelId) btn.btn.interactable = false;
            else btn.btn.interactable = true;
        }
    }
}
