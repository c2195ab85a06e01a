using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Loads and saves the profile (PlayerData) and the game data (the sign-in timeline) as XML files
/// in Application.persistentDataPath, and keeps the timeline's calendar day.
/// </summary>
public class DataManager : MonoBehaviour
{
    const string PLAYER_DATA_FILE = "PlayerData.xml";
    const string GAME_DATA_FILE = "GameData.xml";

    public GameData gameData = new GameData();

    static DataManager instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
    }

    public static DataManager GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Runs after every Awake of the first scene, so SystemManager's instance is set. A loaded save's
    /// sound setting applies at once. Without a save a new profile is built and saved at once.
    /// </summary>
    void Start()
    {
        PlayerData playerData = Load<PlayerData>(PLAYER_DATA_FILE);
        if (playerData != null)
        {
            SystemManager.GetInstance().SetData(playerData);
            AudioListener.volume = DebugManager.GetSoundValue(playerData.soundValue);
            GameData data = Load<GameData>(GAME_DATA_FILE);
            if (data != null)
            {
                gameData = data;
            }
        }
        else
        {
            SystemManager.GetInstance().InitData();
        }
        CheckTime();
        SaveData();
    }

    public static void SaveData()
    {
        Save(PLAYER_DATA_FILE, SystemManager.GetPlayerData());
        Save(GAME_DATA_FILE, instance.gameData);
    }

    #region "签到时间线"
    /// <summary>
    /// The date stored in the timeline is the day of the last claimed gift. A later calendar day
    /// offers a gift again (isNewDay); if the last box was claimed, the week moves on to the next
    /// box. Days skipped in between do not move it further.
    /// </summary>
    void CheckTime()
    {
        TimeLine timeLine = gameData.timeLine;
        DateTime now = DateTime.Now;
        bool isClaimedToday = timeLine.TimeYear == now.Year && timeLine.TimeMonth == now.Month && timeLine.TimeDay == now.Day;
        if (!isClaimedToday && timeLine.isGotGift)
        {
            timeLine.day++;
            timeLine.isGotGift = false;
        }
        timeLine.isNewDay = !isClaimedToday;
    }

    /// <summary>
    /// Called after a gift claim (SystemManager.GetGift). A claimed daily gift stamps today, so no
    /// second claim is offered until the next calendar day. Buying the whole week leaves today's
    /// gift open.
    /// </summary>
    public void UpdateTime()
    {
        TimeLine timeLine = gameData.timeLine;
        if (timeLine.isGotGift)
        {
            DateTime now = DateTime.Now;
            timeLine.TimeYear = now.Year;
            timeLine.TimeMonth = now.Month;
            timeLine.TimeDay = now.Day;
        }
        timeLine.isNewDay = !timeLine.isGotGift;
    }
    #endregion

    static string GetPath(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    static T Load<T>(string fileName) where T : class
    {
        string path = GetPath(fileName);
        if (!File.Exists(path))
        {
            return null;
        }
        using (FileStream stream = File.OpenRead(path))
        {
            return new XmlSerializer(typeof(T)).Deserialize(stream) as T;
        }
    }

    static void Save<T>(string fileName, T data)
    {
        using (FileStream stream = File.Create(GetPath(fileName)))
        {
            new XmlSerializer(typeof(T)).Serialize(stream, data);
        }
    }
}
