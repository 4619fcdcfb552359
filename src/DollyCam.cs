/*
 * Positions a persistent orthographic camera on each physics step: during a level transition it
 * glides from the stored transition start to the new level's spawn view while easing zoom, in
 * debug mode it holds a keyboard-steered position, and otherwise it trails the player inside the
 * level's camera bounds. The zoom at the end of every non-transition step is saved, so a
 * transition's zoom ease starts from the last zoom used before it.
 */
using UnityEngine;

public class DollyCam : SingletonPersist<DollyCam>
{
    [Tooltip("Controls:\n+/- to zoom\nIJKL to offset camera\nBackspace to reset offset")]
    public bool enableDebugControls;
    public Camera cam;

    public float followSpeed = 100f;
    public float yFollowApex = 10f;

    private float transitionTimer;
    private float startZoom;

    private bool isDebugging;
    private Vector2 debugPos;

    private void Awake()
    {
        Startup(this);   
    }

    /// <summary>
    /// Records the initial zoom once; FixedUpdate then refreshes it on every non-transition step.
    /// </summary>
    protected override void RunOnce()
    {
        startZoom = cam.orthographicSize;
    }

    private void Update()
    {
        if (enableDebugControls)
        {
            DebugCamera();
        }
    }

    /// <summary>
    /// Zoom is clamped between 1 and the level's cameraZoom, and pan speed scales with
    /// orthographicSize, so zoomed-out panning moves farther per second.
    /// </summary>
    public void DebugCamera()
    {
        if (Input.GetKey(KeyCode.Equals) || Input.GetKey(KeyCode.KeypadPlus))
        {
            cam.orthographicSize = Mathf.Clamp(cam.orthographicSize - Time.deltaTime, 1, GameManager.CurrentLevel.cameraZoom);
        }

        if (Input.GetKey(KeyCode.Minus) || Input.GetKey(KeyCode.KeypadMinus))
        {
            cam.orthographicSize = Mathf.Clamp(cam.orthographicSize + Time.deltaTime, 1, GameManager.CurrentLevel.cameraZoom);
        }

        if (Input.GetKey(KeyCode.I))
        {
            debugPos.y += Time.deltaTime * cam.orthographicSize;
        }
        if (Input.GetKey(KeyCode.J))
        {
            debugPos.x -= Time.deltaTime * cam.orthographicSize;
        }
        if (Input.GetKey(KeyCode.K))
        {
            debugPos.y -= Time.deltaTime * cam.orthographicSize;
        }
        if (Input.GetKey(KeyCode.L))
        {
            debugPos.x += Time.deltaTime * cam.orthographicSize;
        }

        // The first nudge is discarded: debugPos is replaced with the camera's current position,
        // so debug mode starts where the camera already is.
        if (!isDebugging && debugPos != Vector2.zero)
        {
            debugPos = transform.position;
            isDebugging = true;
        }
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            isDebugging = false;
            debugPos = Vector2.zero;
        }
    }

    private void FixedUpdate()
    {
        // Returning here skips the startZoom refresh, freezing the zoom the transition lerps from.
        if (GameManager.isTransitioning)
        {
            MoveToStart();
            return;
        }
        
        if (isDebugging)
        {
            transform.position = new Vector3(debugPos.x, debugPos.y, transform.position.z);
        }  
        else
        {
            FollowPlayer();
        }

        startZoom = cam.orthographicSize;
    }

    private void MoveToStart()
    {
        // In FixedUpdate, Time.deltaTime gives the fixed step, so the timer advances once per
        // physics step.
        transitionTimer += Time.deltaTime;
        // Lerp clamps its fraction to 1, so overshooting the duration leaves the camera exactly at
        // the end point.
        transform.position = Vector3.Lerp(GameManager.TransitionPointStart, TransitionPointEnd(), transitionTimer / GameManager.CurrentLevel.cameraLerpDur);
        cam.orthographicSize = Mathf.Lerp(startZoom, GameManager.CurrentLevel.cameraZoom, transitionTimer / GameManager.CurrentLevel.cameraLerpDur);
        if (transitionTimer >= GameManager.CurrentLevel.cameraLerpDur)
        {
            // The timer is reset so the next transition starts from zero.
            GameManager.UnloadOldScene();
            transitionTimer = 0;
        }
    }

    private void FollowPlayer()
    {
        float xTarget = Mathf.Clamp(Player._.transform.position.x, LevelManager._.cameraStartPoint.position.x, LevelManager._.cameraEndPoint.position.x);
        float yTarget = Mathf.Clamp(Player._.transform.position.y, LevelManager._.cameraStartPoint.position.y, LevelManager._.cameraEndPoint.position.y);

        // With followSpeed 100 and a 0.02 step, the fraction is 2 and Lerp clamps it to 1, so the
        // camera snaps to the target.
        float newX = Mathf.Lerp(transform.position.x, xTarget, followSpeed * Time.deltaTime);
        // Vertical catch-up grows with the gap: a 5 unit gap with apex 10 gives 0.5, and gaps at
        // or above the apex give 1.
        float followMult = Mathf.InverseLerp(0, yFollowApex, Mathf.Abs(transform.position.y - Player._.transform.position.y));
        float newY = Mathf.Lerp(transform.position.y, yTarget, followMult * followSpeed * Time.deltaTime);

        transform.position = new Vector3(newX, newY, transform.position.z);
    }

    private Vector3 TransitionPointEnd()
    {
        // The spawn point is clamped into the camera bounds, and depth comes from the start point.
        float x = Mathf.Clamp(LevelManager._.spawnPoint.position.x, LevelManager._.cameraStartPoint.position.x, LevelManager._.cameraEndPoint.position.x);
        float y = Mathf.Clamp(LevelManager._.spawnPoint.position.y, LevelManager._.cameraStartPoint.position.y, LevelManager._.cameraEndPoint.position.y);
        float z = LevelManager._.cameraStartPoint.position.z;

        return new Vector3(x, y, z);
    }
}
