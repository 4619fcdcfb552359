/*
 * Subpage that can nest further pages and returns to prevScreen via its back button. Activating
 * prevScreen runs its OnEnable, which reselects the button that opened this page.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISubmodule : UIMainModule
{
    public GameObject prevScreen;
    public Button back;

    public override void Awake()
    {
        base.Awake();

        back.onClick.AddListener(() =>
        {
            GoToParent();
        });
    }

    public virtual void GoToParent()
    {
        returnSelected = null;
        prevScreen.SetActive(true);
        gameObject.SetActive(false);
    }

    public void ResetLinks()
    {
        returnSelected = null;
        foreach (var kvp in pageLinks)
        {
            // Recurses down the page tree, closing each nested page.
            kvp.Value.ResetLinks();
        }

        gameObject.SetActive(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        back.onClick = null;
    }
}
