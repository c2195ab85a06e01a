    /// <summary>
    /// Mission goal kinds, from winning levels and kills to upgrades, purchases and using props;
    /// Count is fifteen, the number of goals before it.
    /// </summary>
    public enum MissionType
    {
        LevelWin,
        KillEnemy,
        UpgradeLevelWeapon,
        UpgradeLevelArmor,
        BuyGem,
        GetGrenade,
        GetBlood,
        GetSupport,
        GetWeapon,
        HeadShot,
        UseGrenade,
        UseRevive,
        UseSupport,
        UseBlood,

        UpgradeQualityWeapon,


        Count,
    }
