/*
 * Daily gift timeline state; SystemManager reads day and sets isGotGift on single claims.
 */
using UnityEngine;

public class TimeLine
{
    public int line;        // 记录时间线上的y坐标
    public int day;			// 对应line的礼物
    public bool isGotGift;

    // 用于计算更新礼物
    public bool isNewDay;
    public int TimeYear;
    public int TimeMonth;
    public int TimeDay;
}
