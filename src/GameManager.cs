using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Run state and scene flow: the menu, the cutscenes and the levels, and the move from one level to
/// the next.
/// </summary>
public class GameManager : SingletonPersist<GameManager>
{
    public int levelId = -1;
    public bool isCompleteRun;
    public float runTime;
    public int deathCount;

    public event Action OnAdvanceLevel;
    public event Action OnLevelAwake;

    public static bool isTransitioning;
    public static Vector3 TransitionPointStart;

    private static bool paused;
    public static bool isPaused
    {
        get { return paused; }
        // Pausing stops game time and unpausing restarts it.
        set
        {
            paused = value;
            Time.timeScale = value ? 0f : 1f;
        }
    }

    public static LevelData CurrentLevel { get { return AssetDB._.allLevels[_.levelId]; } }

    // The scene being left while the next level loads beside it; null when no advance runs.
    private string oldScene;

    private void Awake()
    {
        Startup(this);
    }

    protected override void RunOnce()
    {
        isTransitioning = false;
        Player.OnDeathRecorded += CountDeath;
    }

    private void OnDestroy()
    {
        Player.OnDeathRecorded -= CountDeath;
    }

    private void Update()
    {
        // Only a full run is timed, and only while a level is loaded.
        if (isCompleteRun && LevelManager._ != null)
        {
            runTime += Time.deltaTime;
        }
    }

    private void CountDeath()
    {
        deathCount++;
    }

    public static void StartRun()
    {
        _.isCompleteRun = true;
        _.runTime = 0;
        _.deathCount = 0;
        // StartCutscene loads level 0 when it ends.
        LeavePlay("StartCutscene");
    }

    public static void LoadLevel(int id)
    {
        _.levelId = id;
        _.oldScene = null;
        isTransitioning = false;

        // Closes the pause screen if the level was picked from it, which also restores time,
        // audio and effects.
        if (UI._ != null)
        {
            UI._.Unpause();
        }
        isPaused = false;

        SceneManager.LoadScene(AssetDB._.allLevels[id].sceneName);
    }

    public static void LoadMenu()
    {
        _.isCompleteRun = false;
        LeavePlay("MainMenu");
    }

    /// <summary>
    /// Loads the next level beside the current one; the move to it starts when its LevelManager
    /// wakes. Does nothing when no level is loaded (the Alpha buttons load their scene from the
    /// menu and then call this), so the scene load asked for before it decides the level.
    /// </summary>
    public void AdvanceLevel()
    {
        if (LevelManager._ == null || oldScene != null)
            return;

        OnAdvanceLevel?.Invoke();

        if (levelId + 1 >= AssetDB._.allLevels.Length)
        {
            if (isCompleteRun) LeavePlay("EndCutscene UNLOAD");
            else LoadMenu();
            return;
        }

        oldScene = CurrentLevel.sceneName;
        SceneManager.LoadScene(AssetDB._.allLevels[levelId + 1].sceneName, LoadSceneMode.Additive);
    }

    /// <summary>
    /// Called by each level's LevelManager when it wakes; that level becomes the current one.
    /// </summary>
    public void LevelAwake(string sceneName)
    {
        levelId = Array.FindIndex(AssetDB._.allLevels, level => level.sceneName == sceneName);
        OnLevelAwake?.Invoke();

        if (oldScene != null)
        {
            // DollyCam and the player's LevelTransition both move to the new level's start.
            isTransitioning = true;
            TransitionPointStart = DollyCam._.transform.position;
            Player._.OnAdvanceLevel();
            return;
        }

        isPaused = false;

        // A player kept from an earlier level starts over at this level's spawn point. A player
        // that comes with this scene is placed by the scene and enters his start state in Start.
        if (Player._ != null)
        {
            Player._.transform.position = LevelManager._.RespawnPoint;
            Player._.rb.position = LevelManager._.RespawnPoint;
            if (Player._.currentState != null)
            {
                Player._.ResetBody();
                Player._.ChangeState(Player._.StartState());
            }
        }
    }

    /// <summary>
    /// DollyCam calls this when the camera reaches the new level.
    /// </summary>
    public static void UnloadOldScene()
    {
        SceneManager.UnloadSceneAsync(_.oldScene);
        _.oldScene = null;
        isTransitioning = false;
    }

    /// <summary>
    /// Removes the objects kept for play (the SingletonPersister root with the player, camera and
    /// UI) and loads a scene that has no use for them.
    /// </summary>
    private static void LeavePlay(string sceneName)
    {
        if (SingletonPersister._ != null)
        {
            Destroy(SingletonPersister._.gameObject);
        }
        _.oldScene = null;
        isTransitioning = false;

        SceneManager.LoadScene(sceneName);
    }
}
