using System.Collections.Generic;

/// <summary>
/// Rank server reply to a ranks request; the last entry of data is the asking player's own rank.
/// </summary>
public class GetRanksResp
{
    public int code;
    public List<Rank> data;
}
