/// <summary>
/// Exposes an InputContainer snapshot through a read-only property.
/// </summary>
public interface IInputManager
{
    InputContainer input { get; }
}
