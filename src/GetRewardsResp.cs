using System.Collections.Generic;

/// <summary>
/// Rank server reply to a rewards request; code 0 means data holds a reward due to the player.
/// </summary>
public class GetRewardsResp
{
    public int code;
    public List<RewardsData> data;
}
