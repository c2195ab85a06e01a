/// <summary>
/// Selection filters: all items, main weapon, deputy weapon or armor.
/// </summary>
public enum SelectionType 
{
    All,
    MainWeapon,
    DeputyWeapon,
	Armor
}
