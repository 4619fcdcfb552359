/*
 * Moves a UI eyes element toward the mouse cursor within a bounds rectangle, easing it each
 * physics step toward a target scaled by the cursor's viewport offset.
 */
using UnityEngine;

public class CursorFollowMenu : MonoBehaviour {
    public RectTransform eyes;
    public RectTransform bounds;
    [ReadOnly] public Vector2 lookDir;
    [ReadOnly] public float maxDeltaX;
    [ReadOnly] public float maxDeltaY;
    public float lookScalar = 1f;
    public float lookSpeed = 1f;

    private void Start() {
        // The travel limit is half the size gap: bounds 200 wide and eyes 100 wide allow 50 either
        // side.
        maxDeltaX = (bounds.rect.width - eyes.rect.width) * 0.5f;
        maxDeltaY = (bounds.rect.height - eyes.rect.height) * 0.5f;
    }

    private void FixedUpdate() {
        var offset = new Vector3(-0.5f, -0.5f, 0);
        var cursorViewport = (Vector2)(Camera.main.ScreenToViewportPoint(Input.mousePosition) + offset);
        var uiPos = (Vector2)(Camera.main.WorldToViewportPoint(bounds.position) + offset);
        var delta = cursorViewport - uiPos;

        lookDir = Vector2.ClampMagnitude(delta * lookScalar, 1);

        // The eyes recenter when the cursor is hidden or right of the bounds' center; otherwise
        // lookDir.x -0.5 with a limit of 50 targets -25.
        var target = !Cursor.visible || lookDir.x > 0
            ? Vector2.zero
            : new Vector2(lookDir.x * maxDeltaX, lookDir.y * maxDeltaY);
        eyes.localPosition = Vector2.Lerp(eyes.localPosition, target, Time.deltaTime * lookSpeed);
    }
}
