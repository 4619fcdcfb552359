/*
 * Submodule exposing a confirm button, which MenuNavigation wires to quitting.
 */
using UnityEngine.UI;

public class ExitPrompt : UISubmodule {
    public Button confirmAction;
}
