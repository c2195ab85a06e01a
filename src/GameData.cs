/// <summary>
/// Saved game state beside PlayerData: the daily sign-in timeline.
/// </summary>
public class GameData
{
    public TimeLine timeLine = new TimeLine();
}
