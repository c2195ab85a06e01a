/*
 * Drives three special-map rounds by typed commands and checks how each ends: a sniper map won by
 * one shot at the fleeing mission enemy, an elite map lost when the unhurt mission enemy reaches
 * the end of its route after the player's first shot has cost health, and a target map where each
 * downed target adds one coin. Every test first calls ToMissionMap, which boots a fresh profile at
 * the main menu, opens the chosen map and its special map in the player data, and taps through to
 * that special map's ready page. Enemies gathers the Enemy components of the engine's root
 * objects. Each test ends by requiring that the engine logged no errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The special maps of the map browser: the sniper map's one shot, the elite map's guards and
/// escapee, and target practice.
/// </summary>
public class MissionMapTests
{
    [Fact]
    public void OnASniperMapOneShotThatKillsTheFleeingTargetWins()
    {
        // The index picks the chapter map whose special map is tapped; 1 must lead to a Sniper
        // map, as the next assertion requires.
        ToMissionMap(1);
        Assert.Equal(MapType.Sniper, GameConst.mapType);
        // The squat after the three-second start brings the scope up, so AimAt below drags with
        // its scoped factor of 2.75 rather than 0.55.
        Play.Do("click Button_Play", "wait 3", "click Button_Squat", "wait 0.5");
        Assert.True(GameConst.isShowScope);

        // Lie in wait a few steps ahead on its route and fire when its head crosses the sight.
        Enemy target = Enemies().Single(e => e.isMissionType);
        // FindChild with a plain name searches direct children only, so the head must be an
        // immediate child named Head.
        Transform head = target.transform.FindChild("Head");
        // The aim point lies three units from the head along the normalized direction to the
        // agent's destination, so the sight waits ahead on the route; a head at x=0 walking toward
        // x=10 is aimed at x=3.
        Play.AimAt(head.position + (target.GetComponent<NavMeshAgent>().destination - target.transform.position).normalized * 3f);
        // Polls in 0.03-second steps, at most 200 times, until the head is within 3 pixels of the
        // sight horizontally; the vertical offset is not checked, and if the loop runs out the
        // shot is fired anyway.
        for (int i = 0; i < 200 && Mathf.Abs(Play.OffSight(head.position).x) > 3f; i++)
        {
            Play.Do("wait 0.03");
        }
        // The four-second wait lets the hit resolve and the finish panel open before the hp and
        // Win checks.
        Play.Do("press Button_Shoot", "release Button_Shoot", "wait 4");
        Assert.True(target.GetComponent<Status>().hp <= 0);
        Assert.Contains("Panel_GameFinish/Win/Button_Any", Play.Screen());
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void OnAnEliteMapTheFirstShotWakesTheGuardsAndTheEscapeeReachingTheEndFails()
    {
        // Index 3 must lead to an Elite map.
        ToMissionMap(3);
        Assert.Equal(MapType.Elite, GameConst.mapType);
        Play.Do("click Button_Play", "wait 3", "click Button_Squat", "wait 3");
        // Full health after three seconds in cover shows nothing has hit the player before the
        // first shot.
        Assert.Contains("Panel_Game/Slider_HP: (slider 1.00)", Play.Screen());
        Play.Do("press Button_Shoot", "release Button_Shoot");
        // Waits up to 20 one-second steps for the slider to leave 1.00; the assertion after the
        // loop fails if it never does.
        for (int i = 0; i < 20 && Play.Screen().Contains("Panel_Game/Slider_HP: (slider 1.00)"); i++)
        {
            Play.Do("wait 1");
        }
        Assert.DoesNotContain("Panel_Game/Slider_HP: (slider 1.00)", Play.Screen());

        // Back in cover until the unhurt escapee walks off the end of its route.
        Enemy escapee = Enemies().Single(e => e.isMissionType);
        // A second squat click goes back to cover, and nothing more is fired, so the escapee is
        // left unhurt.
        Play.Do("click Button_Squat");
        // Up to 30 seconds for the finish panel to open.
        for (int i = 0; i < 30 && GameHost.Find("Panel_GameFinish") == null; i++)
        {
            Play.Do("wait 1");
        }
        // Reaching the route's end means standing within 0.1 units of the agent's destination.
        Assert.True(Vector3.Distance(escapee.GetComponent<NavMeshAgent>().destination, escapee.transform.position) <= 0.1f);
        Assert.Contains("Panel_GameFinish/Lose/Button_Again", Play.Screen());
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void OnATargetMapShotTargetsFallAndPayTheirCoinsOnTheTargetPage()
    {
        // Index 2 must lead to a Target map.
        ToMissionMap(2);
        Assert.Equal(MapType.Target, GameConst.mapType);
        // Coins are read before play so the top bar can later be checked against coins plus hits.
        int coins = SystemManager.GetCoinCount();
        Play.Do("click Button_Play", "wait 3", "click Button_Squat", "wait 0.5");
        int hits = 0;
        for (int i = 0; i < 200 && GameHost.Find("Panel_GameFinish") == null; i++)
        {
            // A target counts as up when its Animator has StandUp set and Fall unset;
            // FirstOrDefault gives null when none is, and the loop then waits 0.2 seconds.
            Animator standing = EngineHost.Roots().SelectMany(g => g.GetComponentsInChildren<TargetObject>())
                .Select(t => t.GetComponentInChildren<Animator>()).FirstOrDefault(a => a.GetBool("StandUp") && !a.GetBool("Fall"));
            if (standing == null)
            {
                Play.Do("wait 0.2");
                continue;
            }
            Play.AimAt(standing.GetComponentInChildren<TargetBody>().transform.position);
            // One that lies down on its own while aimed at pays nothing.
            if (standing.GetBool("Fall"))
            {
                // Skips the shot without counting a hit.
                continue;
            }
            Play.Do("press Button_Shoot", "release Button_Shoot");
            Assert.True(standing.GetBool("Fall"));
            // The round's coin count must rise by exactly one per downed target; hits is raised
            // before the compare, so the first hit must read 1, the second 2.
            Assert.Equal(++hits, StatisticsManager.GetCoinCount());
        }
        Assert.True(hits >= 2);
        // The finish page lists hits as the reward, and the top bar shows it added only after the
        // button; with 1000 before and 3 hits it reads 1003.
        Assert.Contains("Panel_GameFinish/Target/Reward/Label_Coin: " + hits, Play.Screen());
        Play.Do("click Target/Button_Any");
        Assert.Contains("Panel_Top/Coin/Label_Number: " + (coins + hits), Play.Screen());
        Assert.Empty(EngineHost.errors);
    }

    /// <summary>
    /// The special map beside the first chapter's map of that index, opened and tapped.
    /// </summary>
    private static void ToMissionMap(int index)
    {
        // The flags below are set on the loaded player data without a save and reboot, and take
        // effect when the map browser is opened next.
        Play.ToMainMenu();
        Map map = SystemManager.GetPlayerData().maps[index];
        map.isOpen = true;
        map.isSpecialMapOpen = true;
        // The item path is built from the index, so index 3 taps Item_Map3/Item_MissionMap under
        // the map area.
        Play.Do("click Popup_Gift(Clone)/Button_Close", "click Button_Mode_General", "wait 1",
            "click Item_Map_Area(Clone)/Item_Map" + index + "/Item_MissionMap", "wait 1");
    }

    private static Enemy[] Enemies()
    {
        // Only root objects are searched, so an Enemy on a child object is not found; roots
        // without one give null, which is dropped.
        return EngineHost.Roots().Select(g => g.GetComponent<Enemy>()).Where(e => e != null).ToArray();
    }
}
