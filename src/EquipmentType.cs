/// <summary>
/// Equipment categories: two weapon classes, sniper, armor, props and sale items.
/// </summary>
public enum EquipmentType
{
    LightWeapon,
    HeavyWeapon,
    Sniper,
    Armor,
    Prop,
    Sale,
}
