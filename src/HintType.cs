/// <summary>
/// Hint kinds: two currencies, three experience card sizes and three props.
/// </summary>
public enum HintType
{
	Coin,
	Gem,
	SmallExpCard,
	MiddleExpCard,
	LargeExpCard,
	Grenade,
	Blood,
	Support,
}
