/// <summary>
/// Sale categories; First is four, and Length is five, so First is counted.
/// </summary>
public enum SaleType
{
    Currency,
    Exp,
    Prop,
    Weapon,

    First,

    Length,
}
