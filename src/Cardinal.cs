/// <summary>
/// Four compass directions, declared clockwise from North.
/// </summary>
public enum Cardinal
{
    North,
    East,
    South,
    West
}
