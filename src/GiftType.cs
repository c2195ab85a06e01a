/// <summary>
/// Gift kinds: currencies, consumable props, equipment, and a small experience card.
/// </summary>
public enum GiftType
{
	Coin,
	Gem,
	Grenade,
	Blood,
	Support,
	Weapon,
	Armor,
	
	SmallExpCard,
}
