/*
 * Tutorial popup state machine that begins in InactiveState; Awake caches its audio source and the
 * popup's starting local position and scale, and the trigger callbacks keep _inPlayer true while a
 * collider on playerLayer is inside.
 */
using CRT.TutorialStates;
using UnityEngine;

public class Tutorial : StateMachine {
    public RectTransform popup;

    internal bool _inPlayer;
    internal Vector2 popupPos = Vector2.zero;
    internal Vector2 popupScale;
    public float lerpDur = 0.2f;
    public LayerMask playerLayer;

    internal AudioSource sfx;
    public SoundCard enable;
    public SoundCard disable;

    public override BaseState StartState() {
        return new InactiveState(this);
    }

    protected override void Awake() {
        base.Awake();

        sfx = GetComponent<AudioSource>();
        // Replaces the zero default with the popup's layout position.
        popupPos = popup.localPosition;
        popupScale = popup.localScale;
    }

    protected override void OnTriggerEnter2D(Collider2D collision) {
        base.OnTriggerEnter2D(collision);

        if (CalvotroUtils.IsGameObjectInMask(playerLayer, collision.gameObject)) _inPlayer = true;
    }

    protected override void OnTriggerExit2D(Collider2D collision) {
        base.OnTriggerExit2D(collision);

        if (CalvotroUtils.IsGameObjectInMask(playerLayer, collision.gameObject)) _inPlayer = false;
    }
}
