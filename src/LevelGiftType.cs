/// <summary>
/// Level gift kinds: coins, a middle experience card, or single props and gems.
/// </summary>
public enum LevelGiftType
{
    Coin,
    MiddleExpCard,
    OneGrenade,
    OneBlood,
    OneSupport,
    OneGem,
}
