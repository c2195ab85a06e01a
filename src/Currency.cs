/// <summary>
/// An amount of gems (isGem) or coins.
/// </summary>
public class Currency
{
    public bool isGem;
    public int value;
}
