/*
 * Data for one map slot: chapter, progress, index, icon index, open state, star count and a
 * special-map flag and type.
 */
using UnityEngine;

public class Map
{
    public int chapter;
    public int progress;
    public int index;
    public int iconIndex;

    public bool isOpen;
    public int starCount;

    public bool isSpecialMapOpen;    // 游戏中副地图是否开启
    public MapType specialType;

    public Map()
    {
    }
    /// <summary>
    /// 地图章  关  索引 显示的图标索引
    /// </summary>
    /// <param name="chapter"></param>
    /// <param name="progress"></param>
    /// <param name="index"></param>
    public Map(int chapter, int progress, int index, int iconIndex)
    {
        this.chapter = chapter;
        this.progress = progress;
        this.index = index;
        this.iconIndex = iconIndex;
        // Open state comes from DebugManager by index, and the special map starts with the same
        // state; starCount and specialType keep their default values.
        this.isOpen = DebugManager.IsOpenMap(index);
        this.isSpecialMapOpen = isOpen;
    }
}
