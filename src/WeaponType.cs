/// <summary>
/// Fourteen weapon kinds valued zero to thirteen, each name carrying its own value; Length is
/// fourteen, their count.
/// </summary>
public enum WeaponType
{
    Weapon0_M4,
    Weapon1_JianCi,
    Weapon2_BaoFeng,
    Weapon3_ShaLuZhiShou,
    Weapon4_HuoShe, //"火蛇"
    Weapon5_ZiDanFengBao,
    Weapon6_HuiMieZhe,
    Weapon7_JuRenZhiNu,
    Weapon8_SiWangZhiLun,
    Weapon9_YingYan,
    Weapon10_ShenSheShou,
    Weapon11_SiGuang,
    Weapon12_HuangLong,
    Weapon13_M4Gold,
    Length,
}
