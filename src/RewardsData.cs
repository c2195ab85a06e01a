/// <summary>
/// One reward row from the rank server; PropManager.AddRewards grants it.
/// </summary>
public class RewardsData
{
    public int types;           //类型 1 = 道具
    public int itemid;          //18 手雷 19 血包 20 支援 24 金币 25 钻石
    public int num;             //数量
}
