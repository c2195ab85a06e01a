/// <summary>
/// Map kinds, from General at zero to Elite at four.
/// </summary>
public enum MapType
{
    General,
    Try,
    Sniper,
    Target,
    Elite,
}
