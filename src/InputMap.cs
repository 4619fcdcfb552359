/// <summary>
/// Bindable actions: four directions, jump, toggle, dash and pause.
/// </summary>
public enum InputMap
{
    Up,
    Down,
    Left,
    Right,
    Jump,
    Toggle,
    Dash,
    Pause,
}
