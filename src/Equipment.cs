/// <summary>
/// One weapon, armour, prop or shop offer, as saved in PlayerData. type is an EquipmentType value
/// and index the row of its table (weapon, armour, prop or sale slot).
/// </summary>
public class Equipment
{
    public int type;
    public int index;
    public int quality;             // QualityType
    public int level;
    public int exp;                 // 当前等级的经验
    public bool isGot;              // 是否拥有

    public string showName;
    public string modelName;        // Weapons/, Weapons(show)/ 下的模型名
    public string info;

    // 价格
    public int price;
    public bool isGemItem;          // 宝石购买
    public int ingameBuyPrice;      // 战斗中宝石购买价格

    // 武器
    public float damage;
    public float accurateMax;
    public float accurateMin;
    public float spreadDelayTime;
    public float criticalHit;
    public float reloadTime;
    public int bulletCount;
    public int score;

    // 护甲
    public float addHp;

    // 道具
    public int count;
    public float value;
    public float CDTime;

    // 品质升级
    public int upgradeQualityPrice;
    public int partsCount;

    // 商店特卖
    public int saleType;
    public int saleWeaponIndex;
    public string saleInfo;
}
