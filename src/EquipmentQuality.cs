/// <summary>
/// Equipment quality tiers by colour, zero for White through three for Purple.
/// </summary>
public enum EquipmentQuality
{
    White,
    Green,
    Blue,
    Purple,
}
