/*
 * Menu page with buttons linked to subpages. Awake builds pageLinks from the inspector pairs,
 * points each subpage's prevScreen here and makes its button swap to that page. OpenPage remembers
 * the button so OnEnable can reselect it when the page returns, falling back to firstSelected.
 * ExitPage clears that memory, closes every subpage tree and shows this page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIMainModule : MonoBehaviour
{
    public SerialKeyValuePair<Button, UISubmodule>[] pageLinksInspector;
    public Dictionary<Button, UISubmodule> pageLinks;
    public GameObject firstSelected;
    internal GameObject returnSelected;

    public virtual void Awake()
    {
        pageLinks = pageLinksInspector.ToDict();
        foreach (var pair in pageLinks)
        {
            pair.Value.prevScreen = gameObject;
            pair.Key.onClick.AddListener(() =>
            {
                OpenPage(pair);
            });
        }
    }

    public virtual void Start()
    {
        foreach (var kvp in pageLinks)
        {
            kvp.Value.gameObject.SetActive(false);
        }
    }

    public virtual void OnEnable()
    {
        EventSystem.current.firstSelectedGameObject = firstSelected;
        // Clearing first makes the next call select afresh, since selecting the object that is
        // already selected does nothing.
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(returnSelected == null ? firstSelected : returnSelected);
    }

    protected virtual void OnDestroy()
    {
        foreach (var pair in pageLinks)
        {
            pair.Key.onClick = null;
        }
    }

    public void ExitPage()
    {
        returnSelected = null;
        foreach (var pair in pageLinks)
        {
            pair.Value.ResetLinks();
        }
        gameObject.SetActive(true);
    }

    void OpenPage(KeyValuePair<Button, UISubmodule> submodule)
    {
        submodule.Value.gameObject.SetActive(true);
        returnSelected = submodule.Key.gameObject;

        gameObject.SetActive(false);
    }
}
