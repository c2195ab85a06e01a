/*
 * Describes one possible level reward: its kind, hint type, count, selection flag and a
 * whole-number probability.
 */
using UnityEngine;

public class LevelGift
{
    public int type;//0 金币 1宝石 2血量 3子弹 4手雷
    public HintType hintType;
    public int probability;//概率
    public int count;//数量
    public bool isSelected;//是否已选
    public LevelGift() { }
    public LevelGift(int type, float probability, int count, HintType ht)
    {
        this.type = type;
        // Probability is kept as an int scaled by 100, so a fraction like 0.25 passes 25.0 to
        // GameTools.Float2Int.
        this.probability = GameTools.Float2Int(probability * 100);
        this.count = count;
        this.hintType = ht;
    }
}
