/*
 * Plain data holder for one reward: day, type, count, value and today; the second constructor
 * copies its arguments straight into these fields.
 */
using UnityEngine;

public class Gift
{
    public int day;				//第几天
    public int type;			//类型
    public int count;			//数量
    public int value;           //价值
    public int today;           //今天奖励 = 1    累计奖励 = 2

    public Gift()
    {
    }
    public Gift(int day, int type, int count, int value, int today)
    {
        this.day = day;
        this.type = type;
        this.count = count;
        this.value = value;
        this.today = today;
    }
}
