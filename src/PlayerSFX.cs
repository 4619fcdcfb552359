/*
 * Holds the player's sound cards, plus footstep and climb timing values, for other player
 * components to play.
 */
using UnityEngine;

public class PlayerSFX : SFXSource
{
    public SoundCard walk;
    public float firstStepDelay;
    public float footstepInterval;
    public SoundCard climb;
    public SoundCard cling;
    public float climbInterval;
    public SoundCard jump;
    public SoundCard land;
    public SoundCard dash;
    public SoundCard death;
    public SoundCard toggle;
    public SoundCard toggleActive;
}
