/// <summary>
/// Touch gesture modes: None, Position or Scale, with None as zero.
/// </summary>
public enum FingerType
{
    None,
    Position,
    Scale,
}
