/// <summary>
/// Mission reward kinds: Exp, Coin, Gem and MopUpRoll, valued zero to three.
/// </summary>
public enum MissionReward
{
    Exp,
    Coin,
    Gem,
    MopUpRoll,
}
