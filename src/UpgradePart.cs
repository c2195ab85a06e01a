/*
 * Data for one stack of upgrade parts; type and location together name its image.
 */
using System.Xml.Serialization;
using UnityEngine;

public class UpgradePart
{
    public string name;			// 名字
	public int count;			// 数量
    public int type;            // 0:武器强化部件,1:护甲强化部件,2:身体强化部件
    public int quality;         // 品质值1~5
    public int location;        // 位置(和类型组合成图片的名字)
}
