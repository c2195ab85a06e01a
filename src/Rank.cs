/// <summary>
/// One row of the endless leaderboard, as the rank server sends it.
/// </summary>
public class Rank
{
    public int rank;            //名次
    public string nickname;     //昵称
    public int counts;          //波次数
    public int hits;            //杀敌数
}
