/// <summary>
/// Effect kinds; Upgrade is the only member, valued zero.
/// </summary>
public enum EffectType
{
    Upgrade,
}
