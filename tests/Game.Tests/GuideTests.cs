using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class GuideTests
{
    readonly ITestOutputHelper output;

    public GuideTests(ITestOutputHelper output)
    {
        this.output = output;
    }

    [Fact]
    public void Explore()
    {
        Play.Boot();
        Play.Do("wait 3", "click Button_Any", "wait 1");
        Log();
        Play.Do("click Panel_Guide(Clone)/Talk", "wait 1", "click Button_Mode_General", "wait 1", "click Item_Map_Area(Clone)/Item_Map0", "wait 1", "click Button_Play", "wait 5");
        Log();
        Play.Do("click Panel_Guide(Clone)/Talk", "wait 1");
        Log();
        Play.Do("drag 20 0", "wait 4");
        Log();
        Play.Do("click Button_Squat", "wait 3");
        Log();
        Play.Do("press Button_Shoot", "release Button_Shoot", "wait 1");
        Log();
        for (int i = 0; i < 200 && GuideManager.GetStep() < 19; i++)
        {
            Kill();
            if (GameHost.Find("Panel_Guide(Clone)/Talk") != null)
            {
                Log();
                Play.Do("click Panel_Guide(Clone)/Talk", "wait 0.5");
            }
            else if (GameHost.Find("Panel_Guide(Clone)/Point") != null)
            {
                Log();
                string[] buttons = { "", "", "", "", "", "", "", "", "", "", "", "Button_Grenade", "", "", "Button_Blood", "Button_Right", "", "Button_Support" };
                Play.Do("click " + buttons[GuideManager.GetStep()], "wait 0.5");
            }
        }
        Log();
        output.WriteLine(Play.Screen());
        output.WriteLine(string.Join("\n", EngineHost.errors));
    }

    void Kill()
    {
        Enemy enemy = EngineHost.Roots().Select(g => g.GetComponent<Enemy>()).FirstOrDefault(e => e != null && e.GetComponent<Status>().hp > 0);
        if (enemy == null)
        {
            Play.Do("wait 0.5");
            return;
        }
        AimAt(enemy.transform.FindChild("Head").position);
        Play.Do("press Button_Shoot", "release Button_Shoot");
    }

    void Log()
    {
        output.WriteLine("step " + GuideManager.GetStep() + " t=" + Time.timeScale + " hp=" + (PlayerManager.GetInstance() != null ? PlayerManager.GetInstance().GetHP() : -1) + " wave=" + GameConst.waveIndex);
        foreach (string l in Play.Screen().Split('\n').Where(l => l.Contains("Panel_Guide") || l.Contains("Finger")))
        {
            output.WriteLine("  " + l);
        }
    }

    static void AimAt(Vector3 point)
    {
        Camera camera = PlayerManager.GetInstance().GetMyCamera();
        for (int i = 0; i < 5; i++)
        {
            Vector3 offset = camera.WorldToScreenPoint(point) - new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            if (new Vector2(offset.x, offset.y).magnitude < 2f)
            {
                return;
            }
            Play.Do("drag " + offset.x * 0.55f + " " + offset.y * 0.55f);
        }
    }
}
