using CRT.ToggleableStates.TP;
using UnityEngine;

/// <summary>
/// Platform that appears and vanishes with the level toggle. A TriggerEnterRelay over the platform
/// tells it whether the player is inside, so it only turns solid once he is out.
/// </summary>
public class TogglePlatform : Toggleable, ITriggerAcceptor
{
    public bool oppositeToggle;

    public SpriteRenderer toggle;
    public Sprite enableSprite;
    public Sprite disableSprite;
    public Sprite enableIndicator;
    public Sprite disableIndicator;
    public SoundCard toggleSound;

    // PRIVATE
    internal Collider2D col;
    internal SpriteRenderer sr;
    internal AudioSource sfx;
    internal bool _inPlayer;

    // STATE MACHINE
    public override BaseState StartState()
    {
        if (!oppositeToggle)
        {
            return new DisablePlatform(this);
        }
        else
        {
            return new EnablePlatform(this);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        col = GetComponent<Collider2D>();
        sr = GetComponent<SpriteRenderer>();
        sfx = GetComponent<AudioSource>();
    }

    public void _OnTriggerEnter2D(Collider2D collision)
    {
        _inPlayer = true;
    }

    public void _OnTriggerExit2D(Collider2D collision)
    {
        _inPlayer = false;
    }
}
