/// <summary>
/// Hide directions; Count is four, the number of directions, and None comes after it.
/// </summary>
public enum HideType
{
    Down,
    Left,
    Right,
    Up,
    Count,
    None,
}
