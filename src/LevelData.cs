using UnityEngine;

/// <summary>
/// One level of the run: its scene, the name the HUD shows, and the camera it wants.
/// </summary>
[CreateAssetMenu(fileName = "Level", menuName = "ScriptableObjects/LevelData")]
public class LevelData : ScriptableObject
{
    /// <summary>
    /// Scenes whose name starts with "TR_" get no level select button.
    /// </summary>
    public string sceneName;
    public string displayName;
    /// <summary>
    /// Index into the scoreboard's signal sprites.
    /// </summary>
    [Range(0, 3)] public int signalLevel;
    public float cameraZoom = 5f;
    /// <summary>
    /// Seconds the camera and player take to move into this level. Must be above 0.
    /// </summary>
    public float cameraLerpDur = 1f;
}
