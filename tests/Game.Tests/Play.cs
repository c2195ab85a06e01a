using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game through the host's start, as a user types at it.
/// </summary>
public static class Play
{
    /// <summary>
    /// Starts the game on the given save folder, or on a new empty one, and returns the folder.
    /// </summary>
    public static string Boot(string saveFolder = null)
    {
        saveFolder ??= Path.Combine(Path.GetTempPath(), "sniper-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", saveFolder);
        // The last start quits first, then a start is a new process: the game's static state that
        // starts empty begins empty again.
        EngineHost.Reset();
        foreach (FieldInfo field in emptyStatics ??= EmptyStatics())
        {
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        }
        GameHost.Boot();
        return saveFolder;
    }

    static List<FieldInfo> emptyStatics;

    /// <summary>
    /// The game's writable static fields that hold nothing before the game first starts.
    /// </summary>
    static List<FieldInfo> EmptyStatics()
    {
        List<FieldInfo> fields = new List<FieldInfo>();
        foreach (Type type in typeof(SystemManager).Assembly.GetTypes())
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsLiteral && !field.IsInitOnly && !type.ContainsGenericParameters)
                {
                    object value = field.GetValue(null);
                    if (value == null || (field.FieldType.IsValueType && value.Equals(Activator.CreateInstance(field.FieldType))))
                    {
                        fields.Add(field);
                    }
                }
            }
        }
        return fields;
    }

    /// <summary>
    /// A profile past the guide (step 43), started again and tapped through to the main menu.
    /// </summary>
    public static string ToMainMenu()
    {
        string saveFolder = Boot();
        SystemManager.GetPlayerData().guideStep = 43;
        DataManager.SaveData();
        Boot(saveFolder);
        Do("wait 3", "click Button_Any", "wait 1");
        return saveFolder;
    }

    /// <summary>
    /// Runs typed commands and returns what they print.
    /// </summary>
    public static string Do(params string[] commands)
    {
        StringBuilder output = new StringBuilder();
        foreach (string command in commands)
        {
            output.Append(GameHost.Execute(command));
        }
        return output.ToString();
    }

    public static string Screen()
    {
        return GameHost.PrintScreen();
    }

    /// <summary>
    /// How far the point sits from the sight on the screen.
    /// </summary>
    public static Vector3 OffSight(Vector3 point)
    {
        return PlayerManager.GetInstance().GetMyCamera().WorldToScreenPoint(point) - new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0f);
    }

    /// <summary>
    /// Drags the aim until the point sits under the sight, as a player does watching the screen
    /// (the scope slows the aim fivefold).
    /// </summary>
    public static void AimAt(Vector3 point)
    {
        for (int i = 0; i < 5; i++)
        {
            Vector3 offset = OffSight(point);
            if (new Vector2(offset.x, offset.y).magnitude < 2f)
            {
                return;
            }
            float k = GameConst.isShowScope ? 2.75f : 0.55f;
            Do("drag " + offset.x * k + " " + offset.y * k);
        }
    }

    /// <summary>
    /// Aims at each living enemy's head in turn and shoots, until the level's result shows or until done.
    /// </summary>
    public static void ShootEveryEnemy(System.Func<bool> done = null)
    {
        for (int i = 0; i < 100 && GameHost.Find("Panel_GameFinish") == null && (done == null || !done()); i++)
        {
            Enemy enemy = EngineHost.Roots().Select(g => g.GetComponent<Enemy>()).FirstOrDefault(e => e != null && e.GetComponent<Status>().hp > 0);
            if (enemy == null)
            {
                Do("wait 0.5");
                continue;
            }
            AimAt(enemy.transform.FindChild("Head").position);
            Do("press Button_Shoot", "release Button_Shoot");
        }
    }
}
