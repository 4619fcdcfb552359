/// <summary>
/// Music themes, with none as the enum's default value.
/// </summary>
public enum MusicTheme
{
    none,
    menu,
    slums,
    city
}
