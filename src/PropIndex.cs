/// <summary>
/// Indexes for three props; Length is three, their count.
/// </summary>
public enum PropIndex
{
    Blood,
    Support,
    Grenade,
    Length,
}
