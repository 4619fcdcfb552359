/// <summary>
/// Cutscene that loads the level at index 0 once finished.
/// </summary>
public class StartCutscene : Cutscene {
    protected override void FinishCutscene() {
        base.FinishCutscene();
        GameManager.LoadLevel(0);
    }
}
