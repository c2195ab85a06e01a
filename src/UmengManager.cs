/// <summary>
/// Analytics events: each call hands one event to the analytics SDK. Level events carry the level
/// name kept by SetLevelName (PanelReady sets it before the level starts).
/// </summary>
public static class UmengManager
{
    static string levelName = string.Empty;

    public static void SetLevelName(string name)
    {
        levelName = name;
    }

    public static void StartLevel()
    {
        UmengSdk.Event("StartLevel", levelName);
    }

    public static void EndLevel(bool isWin)
    {
        UmengSdk.Event(isWin ? "FinishLevel" : "FailLevel", levelName);
    }

    public static void UseProp(string propName)
    {
        UmengSdk.Event("UseProp", propName);
    }

    public static void MarkEvent(string eventId)
    {
        UmengSdk.Event(eventId, string.Empty);
    }
}
