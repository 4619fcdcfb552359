/// <summary>
/// Keyboard layout presets: arrow keys or WASD.
/// </summary>
public enum InputPreset
{
    ArrowKeys,
    WASD
}
