/// <summary>
/// Experience card sizes: Small, Middle and Large, valued zero to two.
/// </summary>
public enum ExpCardType
{
    Small,
    Middle,
    Large,
}
