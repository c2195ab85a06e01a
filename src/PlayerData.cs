/*
 * Holds the player's state as public fields and lists: settings, currencies, hp, equipped indices,
 * guide step, trial weapon, inventories of equipment and parts, maps, experience cards and
 * missions. Every list starts empty, so callers can add without creating it; MissionManager
 * indexes missions by MissionType, and PlayerController reads hp and sensitivity.
 */
using System.Collections.Generic;

public class PlayerData
{
    public string name;
    public bool soundValue;
    /// <summary>
    /// Factor that PlayerController turns into aim sensitivity as factor * 4 + 1.
    /// </summary>
    public float sensitivity;
    public int coinSingle;
    public int coinDouble;
    public int gemSingle;
    public int gemDouble;
    public int power;
    /// <summary>
    /// Base hp; PlayerController adds the armor's addHp to get the maximum passed to PlayerBody.
    /// </summary>
    public float hp;
    public int mainWeaponIndex;
    public int deputyWeaponIndex;
    public int armorIndex;

    //升级卡剩余时间信息
    public List<ExpCard> upgradeExpCards = new List<ExpCard>();
    //商店出售的武器
    public List<int> saleWeaponsIndex = new List<int>();
    public int lastMapID;
    /// <summary>
    /// Compared with GuideManager step constants, for example TALK_START in PlayerController.Start.
    /// </summary>
    public int guideStep;

    /// <summary>
    /// 回合刷新设置
    /// </summary>
    public bool isBuySaleFirst;//是否已经购买临时第一把武器
    public bool isThisRoundGetWeaponGift;//是否获取武器可以领取的礼物
    public bool isThisRoundGetArmorGift;//是否可以领取护甲的礼物

    /// <summary>
    /// 试用
    /// </summary>
    public int tryWeaponStep;
    public Equipment tryWeapon;

    /// <summary>
    /// 装备库存
    /// </summary>
    public List<Equipment> weapons = new List<Equipment>();
    public List<Equipment> armors = new List<Equipment>();
    public List<Equipment> props = new List<Equipment>();

    /// <summary>
    /// 零件库存
    /// </summary>
    public List<UpgradePart> parts = new List<UpgradePart>();
    public List<UpgradePart> weaponParts = new List<UpgradePart>();
    public List<UpgradePart> armorParts = new List<UpgradePart>();
    public List<UpgradePart> bodyParts = new List<UpgradePart>();

    /// <summary>
    /// 地图
    /// </summary>
    public List<Map> maps = new List<Map>();

    /// <summary>
    /// 经验卡
    /// </summary>
    public List<ExpCard> expCards = new List<ExpCard>();

    /// <summary>
    /// 任务
    /// </summary>
    public List<Mission> missions = new List<Mission>();
}
