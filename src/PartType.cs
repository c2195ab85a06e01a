/// <summary>
/// Part kinds: weapon, armor and body; Length is three, their count.
/// </summary>
public enum PartType
{
    Weapon,
    Armor,
    Body,

    Length,
}
