/// <summary>
/// Equipment quality as stored in Equipment.quality; same order as EquipmentQuality.
/// </summary>
public enum QualityType
{
    WhiteQuality = 0,
    GreenQuality = 1,
    BlueQuality = 2,
    PurpleQuality = 3,
}
