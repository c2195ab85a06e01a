using UnityEngine;

/// <summary>
/// Progress of one mission. step indexes the per-stage tables; reaching finishStep ends the mission
/// until Refresh.
/// </summary>
public class Mission
{
    public string title;
    public string info;
    public int type;            //类型
    public bool isFinish;       //完成
    public int count;           //数量
    public int step;            //执行阶段  0 开始
    public int finishStep;		//阶段总数 任务长度
}
