using UnityEngine;

/// <summary>
/// Turns the UI's TV static and greyscale overlays on and off.
/// </summary>
public class TvStaticEnabler : MonoBehaviour
{
    private static TvStaticEnabler _;

    public GameObject staticOverlay;
    public GameObject greyscaleOverlay;

    private void Awake()
    {
        // The kept UI's overlays stay in use; a copy that comes with a later scene removes itself.
        if (_ == null) _ = this;
    }

    public static void EnableStatic()
    {
        _.staticOverlay.SetActive(true);
    }

    public static void DisableStatic()
    {
        _.staticOverlay.SetActive(false);
    }

    public static void EnableGreyscale()
    {
        _.greyscaleOverlay.SetActive(true);
    }

    public static void DisableGreyscale()
    {
        _.greyscaleOverlay.SetActive(false);
    }
}
