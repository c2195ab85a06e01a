/*
 * Builds weapon, armor and prop records from the GameConst tables and per-index stat formulas,
 * records which equipment is equipped or picked for upgrading, and runs level and quality
 * upgrades. Besides two static fields, the equipment picked for upgrading and the callback of the
 * latest upgrade call, all state is read and written through SystemManager.GetPlayerData(). An
 * upgrade takes GetUpgradeEquipment and checks caps, coins and materials. It then changes the
 * record and rebuilds it with NewWeapon or NewArmor so derived stats match the new level or
 * quality. The rebuilt record goes back through UpdateEquipment, and
 * SystemManager.UpdateEquipments runs last. Experience cards are first picked into
 * upgradeExpCards, at most five, and UpgradeLevel then consumes them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class EquipmentManager : MonoBehaviour {
	
	/// <summary>
	/// Upgrade callback: the first argument is IsCanUpgrade for the equipment at that moment, where
	/// true means it sits at its quality's level cap. The second tells whether the upgrade was
	/// applied.
	/// </summary>
	public delegate void OnUpgradeFinish(bool isCanUpgrade,bool isFinish);

	/// <summary>
	/// Holds the callback from the latest UpgradeLevel or UpgradeQuality call; each such call
	/// replaces it, and it stays set after the call returns.
	/// </summary>
	private static OnUpgradeFinish onUpgradeFinish;

	/// <summary>
	/// 武器或者装备
	/// </summary>
	private static Equipment upgradeEquipment;

	#region 设置武器和装备数值

	/// <summary>
	/// 推入武器
	/// </summary>
	/// <param name="index"></param>
	public static Equipment NewWeapon(int index,int quality=0,int level=0,int exp=0,bool isGot=false)
	{
		// Builds a fresh record from column index of weaponData, and an index outside the table's
		// columns throws. Row 0 gives the weapon type and rows 1 to 6 give name, model, price,
		// bullet count, spread delay and the gem flag, where 2 marks a gem item.
		Equipment eqmt = new Equipment ();
		eqmt.type = GameTools.String2Int(GameConst.weaponData[0,index]);
		eqmt.index = index;
		eqmt.quality = quality;
		eqmt.level = level;
		eqmt.exp = exp;
		eqmt.isGot = isGot;
		eqmt.showName = GameConst.weaponData[1,index];
		eqmt.modelName = GameConst.weaponData[2,index];
		eqmt.isGemItem = GameTools.String2Int(GameConst.weaponData[6,index]) == 2;
		eqmt.price = GameTools.String2Int(GameConst.weaponData[3,index]);
		eqmt.bulletCount = GameTools.String2Int(GameConst.weaponData[4,index]);
		// Derived stats come from the formula tables below at the current level, and the quality
		// price and part count from the current quality, so rebuilding the record after a level or
		// quality change refreshes them.
		eqmt.damage = GetWeaponDamage(eqmt.index,eqmt.level);
		// Accuracy is asked for at level 1, and the accuracy tables replace their level argument
		// with 1 in any case.
		eqmt.accurateMax = GetWeaponAccurateMax(eqmt.index,1);
		eqmt.accurateMin = GetWeaponAccurateMin(eqmt.index,1);
		eqmt.spreadDelayTime = GameTools.String2Float(GameConst.weaponData[5,index]);
		eqmt.criticalHit = GetWeaponCriticalHit(eqmt.index,eqmt.level);
		eqmt.reloadTime = GetWeaponReloadTime(eqmt.index,eqmt.level);
		eqmt.score = GetWeaponScore(eqmt.index,eqmt.level);
		eqmt.upgradeQualityPrice = GetUpgradeQualityPrice(eqmt.quality);
		eqmt.partsCount = GetUpgradeQualityPartsCount(eqmt.quality);

		return eqmt;
	}

	/// <summary>
	/// 获取武器的伤害
	/// </summary>
	/// <returns>The damage.</returns>
	/// <param name="index">Index.</param>
	/// <param name="level">Level.</param>
	public static float GetWeaponDamage(int index,int level)
	{
		// Base damage plus a per-level gain, keyed by weapon index; for example index 8 at level
		// 10 gives 325 + 10*5 = 375. Indexes outside 0 to 13 give 0.
		switch(index)
		{
		case 0 : return 100 + level*2;
		case 1 : return 100 + level*2;
		case 2 : return 175 + level*3;
		case 3 : return 150 + level*3;
		case 4 : return 190 + level*4;
		case 5 : return 150 + level*3;
		case 6 : return 178 + level*2;
		case 7 : return 200 + level*4;
		case 8 : return 325 + level*5;
		case 9 : return 200 + level*5;
		case 10: return 265 + level*5;
		case 11: return 400 + level*10;
		case 12: return 575 + level*10;
		case 13: return 100 + level*2;
		default: return 0.0f;
		}
	}

	/// <summary>
	/// 获取最高精准度
	/// </summary>
	/// <returns>The weapon accurate.</returns>
	/// <param name="index">Index.</param>
	/// <param name="level">Level.</param>
	public static float GetWeaponAccurateMax(int index,int level)
	{
		// Level is forced to 1, so the result depends only on index; for example index 2 gives 850
		// and an unknown index gives 0.
		level = 1;

		switch(index)
		{
		case 0 : return 800*level;
		case 1 : return 830*level;
		case 2 : return 850*level;
		case 3 : return 850*level;
		case 4 : return 860*level;
		case 5 : return 720*level;
		case 6 : return 700*level;
		case 7 : return 720*level;
		case 8 : return 750*level;
		case 9 : return 1000*level;
		case 10 : return 1000*level;
		case 11 : return 1000*level;
		case 12 : return 1000*level;
		case 13 : return 800*level;
		default:return 0;
		}
	}


	/// <summary>
	/// 获取最低精准度
	/// </summary>
	/// <returns>The weapon accurate.</returns>
	/// <param name="index">Index.</param>
	/// <param name="level">Level.</param>
	public static float GetWeaponAccurateMin(int index,int level)
	{
		// As in GetWeaponAccurateMax, level is forced to 1; for example index 8 gives 800.
		level = 1;

		switch(index)
		{
		case 0 : return 900*level;
		case 1 : return 900*level;
		case 2 : return 950*level;
		case 3 : return 950*level;
		case 4 : return 900*level;
		case 5 : return 850*level;
		case 6 : return 850*level;
		case 7 : return 850*level;
		case 8 : return 800*level;
		case 9 : return 1000*level;
		case 10 : return 1000*level;
		case 11 : return 1000*level;
		case 12 : return 1000*level;
		case 13 : return 900*level;
		default:return 0;
		}
	}

	/// <summary>
	/// 在射击的时候会有一些浮动
	/// </summary>
	/// <returns>The weapon spread.</returns>
	/// <param name="accurate">Accurate.</param>
	public static float GetWeaponSpread(float accurate)
	{
		// Maps accuracy to spread linearly: 1000 gives 20 and each 12.5 points below it adds 1, so
		// 800 gives 200/12.5 + 20 = 36.
		return (1000-accurate)/12.5f+20;
	}

	/// <summary>
	/// 获取武器的内特性 爆头
	/// </summary>
	/// <returns>The weapon criticle hit.</returns>
	/// <param name="index">Index.</param>
	/// <param name="level">Level.</param>
	public static float GetWeaponCriticalHit(int index,int level)
	{
		// Critical hit rate as a percentage, later rolled by IsCriticalHit; for example index 0 at
		// level 10 gives 4.0 + 1.0, about 5. Unknown indexes give 0.
		switch(index)
		{
		case 0 : return 4.0f + level*0.1f;
		case 1 : return 5.8f + level*0.2f;
		case 2 : return 18.0f + level*0.2f;
		case 3 : return 23.0f + level*0.2f;
		case 4 : return 26.5f + level*0.2f;
		case 5 : return 10f + level*0.1f;
		case 6 : return 13.5f + level*0.2f;
		case 7 : return 5.5f + level*0.2f;
		case 8 : return 7.5f + level*0.1f;
		case 9 : return 7.4f + level*0.1f;
		case 10: return 15.0f + level*0.1f;
		case 11: return 12.4f + level*0.1f;
		case 12: return 14.2f + level*0.2f;
		case 13: return 4f + level*0.1f;
		default: return 0.0f;
		}
	}

	/// <summary>
	/// 换武器相关
	/// </summary>
	/// <returns>The weapon reload time.</returns>
	/// <param name="index">Index.</param>
	/// <param name="level">Level.</param>
	public static float GetWeaponReloadTime(int index,int level)
	{
		// level/3 and level/2 are integer divisions, so most weapons lose reload time in steps
		// every two or three levels. For example index 0 at level 7 gives 7/3 = 2 and 2.6 - 0.02 =
		// 2.58. Indexes 11 and 12 drop on every level.
		switch(index)
		{
		case 0 : return 2.6f - level/3*0.01f;
		case 1 : return 2.6f - level/3*0.01f;
		case 2 : return 3.2f - level/2*0.01f;
		case 3 : return 3.0f - level/2*0.01f;
		case 4 : return 3.0f - level/2*0.02f;
		case 5 : return 4.6f - level/3*0.01f;
		case 6 : return 5.0f - level/2*0.01f;
		case 7 : return 5.4f - level/2*0.02f;
		case 8 : return 4.0f - level/2*0.01f;
		case 9 : return 3.2f - level/3*0.02f;
		case 10: return 4.0f - level/2*0.02f;
		case 11: return 3.8f - level*0.02f;
		case 12: return 2.8f - level*0.02f;
		case 13: return 2.3f - level/3*0.01f;
		default: return 0.0f;
		}
	}

	/// <summary>
	/// 获取武器评分
	/// </summary>
	/// <returns>The weapon score.</returns>
	/// <param name="index">Index.</param>
	/// <param name="level">Level.</param>
	public static int GetWeaponScore(int index,int level)
	{
		// Weights damage by 10, critical rate by 100 and the reload time's distance below 8 by
		// 100. Index 0 at level 0 gives 1000 + 400 + 540, about 1940, before conversion to int.
		float score = GetWeaponDamage(index,level)*10 + GetWeaponCriticalHit(index,level)*100 + (8-GetWeaponReloadTime(index,level))*100;

		return GameTools.Float2Int(score);
	}

	#endregion

	#region 装备
	/// <summary>
	/// Inits the equipment.
	/// </summary>
	/// <returns>The equipment.</returns>
	/// <param name="index">Index.</param>
	/// <param name="quality">Quality.</param>
	/// <param name="level">Level.</param>
	public static Equipment NewArmor(int index,int quality=0,int level=0,int exp=0,bool isGot=false)
	{
		// Armor type is fixed rather than read from the table. armorData rows 0 to 2 give name,
		// price and the gem flag, and the HP bonus comes from GetArmorHP at the current level.
		Equipment eqmt = new Equipment ();
		eqmt.type = (int)EquipmentType.Armor;
		eqmt.index = index;
		eqmt.quality = quality;
		eqmt.level = level;
		eqmt.exp = exp;
		eqmt.isGot = isGot;
		eqmt.showName = GameConst.armorData [0, index];
		eqmt.price = GameTools.String2Int (GameConst.armorData [1, index]);
		eqmt.isGemItem = GameTools.String2Int (GameConst.armorData [2, index]) == 2;
		eqmt.addHp = GetArmorHP(eqmt.index,eqmt.level);
		eqmt.upgradeQualityPrice = GetUpgradeQualityPrice(eqmt.quality);
		eqmt.partsCount = GetUpgradeQualityPartsCount(eqmt.quality);

		return eqmt;
	}

	/// <summary>
	/// 获取护甲的值
	/// </summary>
	/// <returns>The armor HP.</returns>
	/// <param name="index">Index.</param>
	/// <param name="level">Level.</param>
	public static float GetArmorHP(int index,int level)
	{
		// Flat HP bonus plus a per-level gain; index 3 at level 10 gives 100 + 80 = 180, and
		// indexes outside 0 to 3 give 0.
		switch(index)
		{
		case 0:	return 10 + level*3;
		case 1:	return 20 + level*5;
		case 2:	return 50 + level*6;
		case 3:	return 100 + level*8;
		default:return 0;
		}
	}

	public static Equipment NewProp(int index)
	{
		// Props start with a count of 0 and a fixed cooldown of 10. props rows 0 to 5 give name,
		// info text, effect value, shop price, gem flag and the in-game price.
		Equipment prop = new Equipment ();
		prop.type = (int)EquipmentType.Prop;
		prop.index = index;
		prop.count = 0;
		prop.showName = GameConst.props [0, index];
		prop.info = GameConst.props [1, index];
		prop.value = GameTools.String2Float (GameConst.props [2, index]);
		prop.CDTime = 10f;
		prop.isGemItem = GameTools.String2Int (GameConst.props [4, index]) == 2;
		prop.price = GameTools.String2Int (GameConst.props [3, index]);
		prop.ingameBuyPrice = GameTools.String2Int (GameConst.props [5, index]);
		return prop;
	}


	/// <summary>
	/// 判断是否拥有该武器.
	/// </summary>
	/// <returns><c>true</c>, if have weapon was ised, <c>false</c> otherwise.</returns>
	/// <param name="index">Index.</param>
	public static bool IsHaveWeapon(int index)
	{
		// Only the first entry whose index matches decides the answer, through its isGot flag; a
		// weapon missing from the list counts as not owned.
		List<Equipment> weapons = SystemManager.GetPlayerData ().weapons;
		for (int i = 0; i < weapons.Count; i++) {
			if (index == weapons [i].index) {
				return weapons [i].isGot;
			}
		}

		return false;
	}

	public static bool IsHaveArmor(int index)
	{
		// Same lookup as IsHaveWeapon, over the armor list.
		List<Equipment> armors = SystemManager.GetPlayerData ().armors;
		for (int i = 0; i < armors.Count; i++) {
			if (index == armors [i].index) {
				return armors [i].isGot;
			}
		}

		return false;
	}

	public static Equipment GetProp(PropIndex index)
	{
		// The prop list is indexed by the enum's integer value, so its order has to follow
		// PropIndex.
		return SystemManager.GetPlayerData ().props [(int)index];
	}
	#endregion

	#region Basic

	/// <summary>
	/// 点击武器时 读取数据
	/// </summary>
	/// <param name="equipment">Equipment.</param>
	public static void Selected(Equipment equipment){
		// What a tap does depends on GameConst.selectionType: All only picks the equipment for
		// upgrading, while the other modes equip it in the matching slot. A weapon slot refuses
		// armor and the weapon already in the other slot, and the armor slot refuses anything that
		// is not armor. Each refusal returns before the player data is saved.
		switch (GameConst.selectionType) {
		case SelectionType.All:
			upgradeEquipment = equipment;
			break;
		case SelectionType.MainWeapon:
			if (equipment.type == (int)EquipmentType.Armor || equipment == GetDeputyWeapon ()) {
				return;
			}
			// The slot stores equipment.index, which GetMainWeapon later reads back as a position
			// in the weapons list.
			SetMainWeapon (equipment.index);
			ShowModelManager.UpdateWeapon ();
			break;
		case SelectionType.DeputyWeapon:
			if (equipment.type == (int)EquipmentType.Armor || equipment == GetMainWeapon ()) {
				return;
			}
			SetDeputyWeapon (equipment.index);
			break;
		case SelectionType.Armor:
			if (equipment.type != (int)EquipmentType.Armor) {
				return;
			}
			SetArmor (equipment.index);
			break;
		}

		// 该方法在furnance时不要写 会造成逻辑错误
		SystemManager.UpdatePlayerData ();
	}

	/// <summary>
	/// 购买武器(道具)
	/// </summary>
	/// <param name="equipment">Equipment.</param>
	public static void Buy(Equipment equipment)
	{
		// Nothing happens when the check fails; it is given the price and the isGemItem flag.
		if (!SystemManager.IsCurrencyEnough (equipment.price,equipment.isGemItem)) {
			return;
		}

		// Props add one unit to the stock and queue a hint for the three kinds listed, and sale
		// bundles go to SaleManager. Any other type is marked as owned on the passed object and
		// queued as a hint.
		switch (equipment.type) {
		case (int)EquipmentType.Prop:
			PropManager.AddProp ((PropIndex)equipment.index, 1);
			switch((PropIndex)equipment.index){
			case PropIndex.Grenade:
				SystemManager.AddHint (HintType.Grenade,1,0);
				break;
			case PropIndex.Blood:
				SystemManager.AddHint (HintType.Blood,1,0);
				break;
			case PropIndex.Support:
				SystemManager.AddHint (HintType.Support,1,0);
				break;
			}
			UIManager.ShowMessageHint ();
			break;
		case (int)EquipmentType.Sale:
			SaleManager.BuyInShop (equipment);
			break;
		default:
			equipment.isGot = true;
			SystemManager.AddHint (equipment,0);
			UIManager.ShowMessageHint ();
			break;
		}

		// 购买的是武器，不是道具，都统计
		if (equipment.type == (int)EquipmentType.LightWeapon
			|| equipment.type == (int)EquipmentType.Sniper
			|| equipment.type == (int)EquipmentType.HeavyWeapon) {
			MissionManager.Check (MissionType.GetWeapon, 1);
		}

		SystemManager.UpdateEquipments ();
	}

	/// <summary>
	/// 判断是否爆头 每种武器的爆头率不同
	/// </summary>
	/// <returns><c>true</c>, if criticle hit was ised, <c>false</c> otherwise.</returns>
	/// <param name="criticalHit">Critical hit.</param>
	public static bool IsCriticalHit(float criticalHit)
	{
		// Range(0,100) on ints yields 0 to 99, so a rate of r hits on r of 100 rolls. For example,
		// a 4.1 rate rounds to 4 and hits 4% of the time. A rate of 100 or more always hits.
		int roll = UnityEngine.Random.Range (0,100);
		int rateCount = GameTools.Float2Int(criticalHit);
		if (roll < rateCount) {
			return true;
		}
		return false;
	}

	#endregion

	#region Upgrade
	/// <summary>
	/// 获取武器
	/// </summary>
	/// <returns>The weapon.</returns>
	/// <param name="index">Index.</param>
	public static Equipment GetWeapon(int index)
	{
		// Treats index as a position in the weapons list, not as a match on Equipment.index.
		PlayerData playerData = SystemManager.GetPlayerData ();
		return playerData.weapons[index];
	}

	/// <summary>
	/// 获取升级的装备
	/// </summary>
	/// <returns>The upgrade equipment.</returns>
	public static Equipment GetUpgradeEquipment()
	{
		// Falls back to the main weapon when nothing has been picked yet, and stores it so later
		// calls return the same object.
		if (upgradeEquipment == null) {
			upgradeEquipment = GetMainWeapon ();
		}
		return upgradeEquipment;
	}

	public static void UpdateEquipment(Equipment equipment){
		// Stores the record as the upgrade target and swaps it into the first weapon entry, then
		// armor entry, with the same type and index; with no match only the upgrade target
		// changes. The swap matters because NewWeapon and NewArmor return new objects, so the list
		// would otherwise keep the old one.
		upgradeEquipment = equipment;
		List<Equipment> weapons = SystemManager.GetPlayerData ().weapons;
		List<Equipment> armors = SystemManager.GetPlayerData ().armors;
		for (int i = 0; i < weapons.Count; i++) {
			if (upgradeEquipment.type == weapons [i].type && upgradeEquipment.index == weapons [i].index) {
				weapons [i] = upgradeEquipment;
				return;
			}
		}
		for (int i = 0; i < armors.Count; i++) {
			if (upgradeEquipment.type == armors [i].type && upgradeEquipment.index == armors [i].index) {
				armors [i] = upgradeEquipment;
				return;
			}
		}
	}

	/// <summary>
	/// 获取刚刚升级之后的武器(最新)
	/// </summary>
	/// <param name="equipment">Equipment.</param>
	public static Equipment GetNewWeapon(Equipment equipment){
		// Finds the current list entry by type and index, which after an upgrade is the rebuilt
		// object. It searches weapons only and returns null when nothing matches.
		List<Equipment> equipments = SystemManager.GetPlayerData ().weapons;
		for (int i = 0; i < equipments.Count; i++) {
			if (equipment.type == equipments [i].type && equipment.index == equipments [i].index) {
				return equipments [i];
			}
		}
		return null;
	}

	#region Gun

	/// <summary>
	/// 设置当前使用的主武器
	/// </summary>
	public static void SetMainWeapon(int weaponIndex)
	{
		SystemManager.GetPlayerData ().mainWeaponIndex = weaponIndex;
	}

	/// <summary>
	/// Gets the main weapon.
	/// </summary>
	/// <returns>The main weapon.</returns>
	public static Equipment GetMainWeapon()
	{
		PlayerData playerData = SystemManager.GetPlayerData ();
		// Indexes the list by mainWeaponIndex; a value past the list end throws.
		return playerData.weapons [playerData.mainWeaponIndex];
	}

	/// <summary>
	/// 设置备用武器
	/// </summary>
	public static void SetDeputyWeapon(int weaponIndex)
	{
		SystemManager.GetPlayerData ().deputyWeaponIndex = weaponIndex;
	}

	public static Equipment GetDeputyWeapon()
	{
		PlayerData playerData = SystemManager.GetPlayerData ();
		// Same position lookup as GetMainWeapon, using deputyWeaponIndex.
		return playerData.weapons[playerData.deputyWeaponIndex];
	}
	#endregion

	#region Armor

	public static void SetArmor(int armorIndex)
	{
		SystemManager.GetPlayerData ().armorIndex = armorIndex;
	}

	public static Equipment GetArmor()
	{
		PlayerData playerData = SystemManager.GetPlayerData();
		// armorIndex, which Selected sets from Equipment.index, is read here as a list position.
		return playerData.armors[playerData.armorIndex];
	}

	#endregion

	#region EquipmemntExp

	/// <summary>
	/// 获取经验卡
	/// </summary>
	/// <param name="type">Type.</param>
	public static void AddExpCard(ExpCardType type)
	{
		// Each call creates and stores one new card, then saves the player data.
		SystemManager.GetPlayerData ().expCards.Add (NewExpCard((int)type));
		SystemManager.UpdatePlayerData ();
	}

	public static void AddExpCard(ExpCardType type,int count)
	{
		// Saves once after adding all cards; a count of zero or less adds nothing but still saves.
		for(int i = 0; i < count; i ++){
			SystemManager.GetPlayerData ().expCards.Add (NewExpCard((int)type));
		}
		SystemManager.UpdatePlayerData ();
	}

	public static ExpCard NewExpCard(int type)
	{
		ExpCard newExpCard = new ExpCard ();
		newExpCard.type = type;
		// expCardData row 0 holds the experience each card type grants, and row 1, used by
		// GetUpgradePrice, holds its coin cost.
		newExpCard.exp = GameConst.expCardData [0] [type];
		return newExpCard;
	}

	/// <summary>
	/// 获取升级价格
	/// </summary>
	/// <returns>The upgrade price.</returns>
	public static int GetUpgradePrice()
	{
		// Sums the coin cost of each selected card by its type; an empty selection costs 0.
		List<ExpCard> upgradeExpCards = SystemManager.GetPlayerData ().upgradeExpCards;
		int price = 0;
		for (int i = 0; i < upgradeExpCards.Count; i++) {
			price += GameConst.expCardData [1] [upgradeExpCards [i].type];
		}
		return price;
	}

	/// <summary>
	/// Upgrades the level.
	/// </summary>
	public static void UpgradeLevel(OnUpgradeFinish ouf)
	{
		// The callback goes into the shared field, replacing any earlier one, and every exit below
		// reports through it.
		onUpgradeFinish = null;
		onUpgradeFinish = ouf;

		List<ExpCard> upgradeExpCards = SystemManager.GetPlayerData ().upgradeExpCards;
		Equipment equipment = GetUpgradeEquipment ();

		//表示到达了等级的上限 不能继续升级
		if (IsCanUpgrade (equipment) || equipment.level >= 59) {
			Debug.Log ("Can't upgrade level");
			if (onUpgradeFinish != null) {				
				onUpgradeFinish(IsCanUpgrade(equipment),false);
			}
			return;
		}

		// With no cards selected there is no experience to add, so it reports failure without
		// charging.
		if (upgradeExpCards.Count <= 0) {			
			if (onUpgradeFinish != null) {				
				onUpgradeFinish(IsCanUpgrade(equipment),false);
			}
			return;
		}

		int price = GetUpgradePrice ();
		// Coins are checked before any change, so a failed check leaves the equipment and the
		// cards as they were.
		if (SystemManager.GetCoinCount () < price) {
			UIManager.ShowMessageFly ("金币不足");
			if (onUpgradeFinish != null) {				
				onUpgradeFinish(IsCanUpgrade(equipment),false);
			}
			return;
		}

		int exp = 0;
		for (int i = 0; i < upgradeExpCards.Count; i++) {
			exp += upgradeExpCards [i].exp;
		}
		// The experience of every selected card is pooled onto the equipment's leftover experience
		// before levels are bought.
		equipment.exp += exp;
		int upgradeCount = 0;
		// The loop condition i < i + 1 holds until i overflows, so this loop ends only through the
		// break once the remaining exp cannot pay for the next level. Each pass subtracts the cost
		// of level i+1. Example: at level 9 with 1500 exp, GetExpValue(10) = 1200+800*1 = 2000, so
		// the 1500 exp stays and the level is unchanged.
		for (int i = equipment.level; i < i + 1; i++) {
			if (equipment.exp >= GetExpValue (i + 1)) {
				upgradeCount ++;
				equipment.exp -= GetExpValue (i + 1);
			}else{
				break;
			}
		}

		// Levels past the quality's cap are cut back and the leftover experience is dropped; for
		// example a white item reaching level 21 ends at 19 with 0 experience.
		equipment.level += upgradeCount;
		if (equipment.quality == (int)QualityType.WhiteQuality && equipment.level > 19) {
			equipment.level = 19;
			equipment.exp = 0;
		}else if(equipment.quality == (int)QualityType.GreenQuality && equipment.level > 29){
			equipment.level = 29;
			equipment.exp = 0;
		}else if(equipment.quality == (int)QualityType.BlueQuality && equipment.level > 44){
			equipment.level = 44;
			equipment.exp = 0;
		}else if(equipment.quality == (int)QualityType.PurpleQuality && equipment.level >= 59){
			equipment.level = 59;
			equipment.exp = 0;
		}

		SystemManager.MinusCoin (price);
		// Rebuilding through NewWeapon or NewArmor recomputes the derived stats for the new level;
		// other types keep the changed object.
		switch (equipment.type) {
		case (int)EquipmentType.LightWeapon:
		case (int)EquipmentType.Sniper:
		case (int)EquipmentType.HeavyWeapon:
			equipment = NewWeapon (equipment.index,equipment.quality,equipment.level,equipment.exp,equipment.isGot);
			// 完成升级成功 就统计
			MissionManager.Check (MissionType.UpgradeLevelWeapon,1);
			break;
		case (int)EquipmentType.Armor:
			equipment = NewArmor (equipment.index,equipment.quality,equipment.level,equipment.exp,equipment.isGot);
			MissionManager.Check (MissionType.UpgradeLevelArmor,1);
			break;
		}

		// The write-back comes before the cards are removed and the callback fires, so listeners
		// reading the upgrade target see the rebuilt entry.
		UpdateEquipment (equipment);
		// Consumed cards are removed from the owned list before the selection is cleared; clearing
		// first would leave nothing to remove.
		for (int i = 0; i < upgradeExpCards.Count; i++) {
			SystemManager.GetPlayerData ().expCards.Remove (upgradeExpCards [i]);
		}
		upgradeExpCards.Clear ();

		if (onUpgradeFinish != null) {
			onUpgradeFinish(IsCanUpgrade(equipment),true);
		}
	
		SystemManager.UpdateEquipments ();
	}

	/// <summary>
	/// 是否可以升级
	/// </summary>
	/// <returns><c>true</c>, if can upgrade was ised, <c>false</c> otherwise.</returns>
	/// <param name="eqmt">Eqmt.</param>
	public static bool IsCanUpgrade(Equipment eqmt)
	{
		bool res = false;
		// Returns true once the item reaches the level cap of its quality, 19 for white, 29 for
		// green and 44 for blue. UpgradeQuality requires this and UpgradeLevel refuses on it. For
		// purple it returns false.
		if ((eqmt.level >= 19 && eqmt.quality == (int)QualityType.WhiteQuality)
			|| (eqmt.level >= 29 && eqmt.quality == (int)QualityType.GreenQuality)
			|| (eqmt.level >= 44 && eqmt.quality == (int)QualityType.BlueQuality)) {
			res = true;
		}
		return res;
	}

	/// <summary>
	/// 获取经验
	/// </summary>
	/// <returns>The exp value.</returns>
	/// <param name="level">Level.</param>
	public static int GetExpValue(int level)
	{
		// Experience needed to reach level from the one below: 140 per level below 10, then bands
		// growing by 800, 800, 1200, 1600 and 2200 per level. For example level 5 costs 700, level
		// 10 costs 2000 and level 20 costs 10000; negative levels cost 0.
		if (level >= 0 && level < 10) {
			return 140 * level;
		}else if(level >= 10 && level < 20){
			return 1200+800*(level-9);
		}else if(level >= 20 && level < 30){
			return 9200+800*(level-19);
		}else if(level >= 30 && level < 40){
			return 16800+1200*(level-29);
		}else if(level >= 40 && level < 50){
			return 31000+1600*(level-39);
		}else if(level >= 50){
			return 46200+2200*(level-49);
		}
		return 0;
	}

	/// <summary>
	/// 选择经验的规则 最多5个
	/// </summary>
	/// <param name="expCard">Exp card.</param>
	public static bool IsAcceptSelection(ExpCard expCard)
	{
		// Works as a toggle: picking a card already selected removes it and returns false;
		// otherwise the card is added only while fewer than five are selected. Cards are compared
		// by reference, and isSelect is left untouched.
		List<ExpCard> upgradeExpCards = SystemManager.GetPlayerData ().upgradeExpCards;
		for (int i = 0; i < upgradeExpCards.Count; i++) {
			if (expCard == upgradeExpCards [i]) {
				// The method returns right after removing, so the loop never goes on over the
				// shortened list.
				upgradeExpCards.Remove (expCard);
				return false;
			}
		}
		if (upgradeExpCards.Count >= 5) {
			return false;
		}
		upgradeExpCards.Add (expCard);
		return true;
	}

	/// <summary>
	/// 快速添加经验卡 只可以添加五张
	/// </summary>
	public static void QuickAddExpCards()
	{
		List<ExpCard> expCards = SystemManager.GetPlayerData ().expCards;
		List<ExpCard> upgradeExpCards = SystemManager.GetPlayerData ().upgradeExpCards;
		List<ExpCard> cards = new List<ExpCard> ();
		// 首先设置之前的为未选择状态
		for (int j = 0; j < upgradeExpCards.Count; j++) {
			// Old picks are unflagged first so cards left out of the new selection stop showing as
			// selected.
			upgradeExpCards [j].isSelect = false;
		}

		// Takes the first five owned cards in list order, whatever their type; with seven cards,
		// positions 0 to 4 are picked.
		for (int i = 0; i < expCards.Count; i++) {
			if (i >= 5) {
				break;
			}
			expCards [i].isSelect = true;
			cards.Add (expCards [i]);
		}

		// Replaces the selection list with a new object rather than filling the old one.
		SystemManager.GetPlayerData ().upgradeExpCards = cards;
	}
	#endregion

	#region Quality
	public static UpgradePart NewPart(int type,int quality, int location,int count)
	{
		UpgradePart part = new UpgradePart ();
		part.type = type;
		part.quality = quality;
		part.location = location;
		part.count = count;
		// The name comes from upgradeParts indexed by type, quality and location; values outside
		// its bounds throw.
		part.name = GameConst.upgradeParts [type, quality, location];
		return part;
	}
	/// <summary>
	/// 升阶
	/// </summary>
	public static void UpgradeQuality(OnUpgradeFinish ouf)
	{
		// Stores the callback as UpgradeLevel does, and every exit reports through it.
		onUpgradeFinish = null;
		onUpgradeFinish = ouf;

		Equipment eqmt = GetUpgradeEquipment ();
		// Quality can rise only at the current quality's level cap, and purple never passes
		// because IsCanUpgrade is false for it.
		if (!IsCanUpgrade (eqmt)) {
			Debug.Log ("Can't upgrade quality.");
			if (onUpgradeFinish != null) {				
				onUpgradeFinish(IsCanUpgrade(eqmt),false);
			}
			return;
		}

		// upgradeQualityPrice was cached when the record was built, from its quality then: 100 for
		// white, 375 for green, 750 for blue.
		if (SystemManager.GetCoinCount () < eqmt.upgradeQualityPrice) {
			UIManager.ShowMessageFly ("金币不足");
			if (onUpgradeFinish != null) {				
				onUpgradeFinish(IsCanUpgrade(eqmt),false);
			}
			return;
		}

		// Each owned part of the equipment's quality must hold the required count before any is
		// spent, so a shortage deducts nothing. An empty part list passes with nothing deducted.
		List<UpgradePart> parts = GetParts (eqmt);
		for (int i = 0; i < parts.Count; i++) {
			if (parts [i].count < GetUpgradeQualityPartsCount (eqmt.quality)) {
				Debug.Log ("parts is not enough");
				if (onUpgradeFinish != null) {				
					onUpgradeFinish(IsCanUpgrade(eqmt),false);
				}
				return;
			}
		}
		for(int i = 0; i <parts.Count; i ++){
			// The list holds the player's own part objects, so these deductions change the stored
			// counts; at green quality each part loses 3.
			parts[i].count -= GetUpgradeQualityPartsCount (eqmt.quality);
		}

		// The price charged next is still the old quality's cached value, because that field is
		// recomputed only when the record is rebuilt below.
		eqmt.quality ++;
		SystemManager.MinusCoin (eqmt.upgradeQualityPrice);

		// Armor is rebuilt without a mission check, and other types keep the changed object.
		switch (eqmt.type) {
		case (int)EquipmentType.LightWeapon:
		case (int)EquipmentType.Sniper:
		case (int)EquipmentType.HeavyWeapon:
			eqmt = NewWeapon (eqmt.index,eqmt.quality,eqmt.level,eqmt.exp,eqmt.isGot);
			// 完成升级成功 就统计
			MissionManager.Check (MissionType.UpgradeQualityWeapon,1);
			break;
		case (int)EquipmentType.Armor:
			eqmt = NewArmor (eqmt.index,eqmt.quality,eqmt.level,eqmt.exp,eqmt.isGot);
			break;
		}

		// Here the callback runs before the rebuilt record is written back, so GetUpgradeEquipment
		// inside a handler still returns the pre-rebuild object, already carrying the raised
		// quality.
		if (onUpgradeFinish != null) {
			onUpgradeFinish(IsCanUpgrade(eqmt),true);
		}

		UpdateEquipment (eqmt);
		SystemManager.UpdateEquipments ();
	}

	/// <summary>
	/// 获取升阶的价格
	/// </summary>
	/// <returns>The upgrade price.</returns>
	/// <param name="quality">Quality.</param>
	private static int GetUpgradeQualityPrice(int quality)
	{
		// Coin cost to leave a quality; purple and unknown values give 0.
		switch (quality) {
		case (int)QualityType.WhiteQuality:
			return 100;
		case (int)QualityType.GreenQuality:
			return 375;
		case (int)QualityType.BlueQuality:
			return 750;
		}
		return 0;
	}

	/// <summary>
	/// 获取升阶需要的零件数量
	/// </summary>
	/// <returns>The upgrade quality parts count.</returns>
	/// <param name="quality">Quality.</param>
	private static int GetUpgradeQualityPartsCount(int quality)
	{
		// How many of each matching part must be held and spent per quality step; purple and
		// unknown values give 0.
		switch (quality) {
		case (int)QualityType.WhiteQuality:
			return 1;
		case (int)QualityType.GreenQuality:
			return 3;
		case (int)QualityType.BlueQuality:
			return 5;
		}
		return 0;
	}

	/// <summary>
	/// 获取其他装备的部件
	/// </summary>
	/// <returns>The parts.</returns>
	/// <param name="equipment">Equipment.</param>
	public static List<UpgradePart> GetParts(Equipment equipment)
	{
		// Weapon types draw from weaponParts and armor from armorParts, and any other type yields
		// an empty list. Only parts of the equipment's current quality are kept, and they are the
		// same objects as in the player data.
		List<UpgradePart> allParts = new List<UpgradePart> ();
		switch (equipment.type) {
		case (int)EquipmentType.LightWeapon:
		case (int)EquipmentType.Sniper:
		case (int)EquipmentType.HeavyWeapon:
			allParts = SystemManager.GetPlayerData ().weaponParts;
			break;
		case (int)EquipmentType.Armor:
			allParts = SystemManager.GetPlayerData ().armorParts;
			break;
		}

		List<UpgradePart> parts = new List<UpgradePart> ();
		for (int i = 0; i < allParts.Count; i++) {
			if (allParts [i].quality == equipment.quality) {
				parts.Add (allParts [i]);
			}
		}
		return parts;
	}

	/// <summary>
	/// 判断升阶零件是否够用
	/// </summary>
	/// <returns><c>true</c>, if parts enough was ised, <c>false</c> otherwise.</returns>
	/// <param name="parts">Parts.</param>
	private static bool IsPartsEnough(List<UpgradePart> parts)
	{
		// All or nothing: every part must hold at least one before each loses exactly one. An
		// empty list returns true and changes nothing.
		for (int i =0 ; i < parts.Count; i++) {
			if (parts [i].count <= 0) {
				return false;
			}
		}
		for(int i = 0; i <parts.Count; i ++){
			parts[i].count --;
		}
		return true;
	}

	#endregion

	#region Setting
	/// <summary>
	/// Gets the color of the quality.
	/// </summary>
	/// <returns>The quality color.</returns>
	/// <param name="quality">Quality.</param>
	public static Color GetQualityColor(EquipmentQuality quality)
	{
		switch(quality)
		{
		// Channel values are written on a 0 to 255 scale and divided by 255; qualities outside the
		// four give white.
		case EquipmentQuality.White	: return new Color(180f/255,180f/255,180f/255);
		case EquipmentQuality.Green	: return new Color(80f/255,175f/255,11f/255);
		case EquipmentQuality.Blue : return new Color(7f/255,141f/255,254f/255);
		case EquipmentQuality.Purple: return new Color(255f/255,1f/255,233f/255);
		default: return Color.white;
		}
	}
	#endregion

	#endregion
}

/// <summary>
/// One experience card: type indexes the expCardData rows, NewExpCard sets exp at creation, and
/// QuickAddExpCards sets and clears isSelect.
/// </summary>
public class ExpCard{
	public string name;
	public int type;
	public int exp;
	public bool isSelect;
}
