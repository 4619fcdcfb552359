/// <summary>
/// Eight directions: the four cardinals first, then the diagonals clockwise from NE.
/// </summary>
public enum Dir8
{
    N,
    E,
    S,
    W,
    NE,
    SE,
    SW,
    NW
}
