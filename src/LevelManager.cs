using UnityEngine;

/// <summary>
/// One per level scene: the level's toggle state, spawn point and camera bounds.
/// </summary>
public class LevelManager : Singleton<LevelManager>
{
    public bool isToggled;
    public Transform spawnPoint;
    // The camera's low corner and high corner.
    public Transform cameraStartPoint;
    public Transform cameraEndPoint;

    public Vector3 RespawnPoint { get { return spawnPoint.position; } }

    private void Awake()
    {
        Startup(this);
        GameManager._.LevelAwake(gameObject.scene.name);
    }

    /// <summary>
    /// Puts the level back as it started: untoggled, with every Toggleable of this scene reset.
    /// </summary>
    public void ResetLevelState()
    {
        isToggled = false;
        foreach (var toggleable in FindObjectsOfType<Toggleable>())
        {
            if (toggleable.gameObject.scene == gameObject.scene) toggleable.ResetState();
        }
    }
}
