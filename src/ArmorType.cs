/// <summary>
/// Four armor kinds; Length is four, their count.
/// </summary>
public enum ArmorType
{
    Armor0_PuTong,
    Armor1_JunYong,
    Armor2_JiaGu,
    Armor3_FuHe,
    Length,
}
