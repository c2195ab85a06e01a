/// <summary>
/// Start-up switches of the release build: a new profile starts the guide, the sound toggle maps
/// to full or no volume, and only the first map is open.
/// </summary>
public static class DebugManager
{
    public static int GetGuideIndex()
    {
        return GuideManager.TALK_START;
    }

    public static float GetSoundValue(bool isOn)
    {
        return isOn ? 1f : 0f;
    }

    public static bool IsOpenMap(int index)
    {
        return index == 0;
    }
}
