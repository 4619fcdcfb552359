/*
 * Shifts every layer except the first by the cursor's offset from the screen center, each within
 * bounds set by its size difference from layer 0.
 */
using UnityEngine;

public class ParallaxMenu : MonoBehaviour {
    public RectTransform[] layers;
    public Vector2 mousePos;

    private void FixedUpdate() {
        var mp = Input.mousePosition;
        var halfWidth = Screen.width * 0.5f;
        var halfHeight = Screen.height * 0.5f;

        mp.x = Mathf.Clamp(mp.x - halfWidth, -halfWidth, halfWidth);
        mp.y = Mathf.Clamp(mp.y - halfHeight, -halfHeight, halfHeight);
        mousePos = mp;

        for (int i = 0; i < layers.Length; i++) {
            // Layer 0 is the reference size and is never moved.
            if (i == 0) continue;

            var pos = layers[i].rect.position;

            // A layer 1200 wide over a 1000-wide layer 0 gets bounds 100 and -100, passed as the
            // targets for the cursor's left and right limits.
            float xDeltaMin = (layers[i].rect.width - layers[0].rect.width) * 0.5f;
            float xDeltaMax = (layers[0].rect.width - layers[i].rect.width) * 0.5f;

            pos.x = CalvotroUtils.RemapRange(mousePos.x, -halfWidth, halfWidth, xDeltaMin, xDeltaMax);

            float yDeltaMax = (layers[i].rect.height - layers[0].rect.height) * 0.5f;
            float yDeltaMin = (layers[0].rect.height - layers[i].rect.height) * 0.5f;

            pos.y = CalvotroUtils.RemapRange(mousePos.y, -halfHeight, halfHeight, yDeltaMax, yDeltaMin);
            layers[i].localPosition = pos;
        }
    }
}
