using CRT.ToggleableStates;
using CRT.ToggleableStates.LT;

/// <summary>
/// Death ray that aims at the player while off and fires like a death ray while on.
/// </summary>
public class LeapingTurret : DeathRay
{
    public override ToggleState DisableState()
    {
        return new DisableTurret(this);
    }

    public override ToggleState EnableState()
    {
        return new EnableTurret(this);
    }
}
