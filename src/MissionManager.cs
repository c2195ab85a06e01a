/*
 * Static methods that keep mission progress in the player data's missions list, which is indexed
 * by the numeric MissionType value. Refresh rebuilds that list with one Mission per row of
 * GameConst.missionInfo, so GetMission relies on Refresh having run and on the enum values lining
 * up with those rows. Check adds progress and sets isFinish once the count reaches the target for
 * the current step; Finished grants the reward, advances the step and resets the count. Both end
 * in UpdateMission, which raises the listener callback and then calls
 * SystemManager.UpdatePlayerData.
 */
using UnityEngine;

public class MissionManager : MonoBehaviour {

    public delegate void OnUpdateMission();
    /// <summary>
    /// Single static callback raised after each change; null means nobody is listening, and
    /// UpdateMission checks for that.
    /// </summary>
    public static OnUpdateMission onUpdateMission;

    public static void Refresh()
    {
        // Clearing drops all earlier progress, so every mission restarts at step 0 with count 0.
        SystemManager.GetPlayerData().missions.Clear();

        for (int i = 0; i < GameConst.missionInfo.Length; i++)
        {
            Mission mission = new Mission();
            mission.type = i;
            mission.title = GetTitle(mission);
            // The step count equals the number of info strings for this type; GetTargetCount and
            // GetInfo index their tables by step, so each missionTargetCount row needs at least
            // this many entries.
            mission.finishStep = GameConst.missionInfo[i].Length;

            SystemManager.GetPlayerData().missions.Add(mission);
        }
    }

    public static void Check(MissionType type, int count=1){
        Mission mission = GetMission(type);

        Debug.LogWarning("----------任务统计----------");

        // A mission already waiting for its reward, or past its last step, ignores further
        // progress, so extra counts never carry into the next step.
        if (mission.isFinish || IsFinishAllStep(mission))
        {
            Debug.LogWarning(GetTitle(mission) + " 任务已完成,不做处理");
            return;
        }

        mission.count+=count;

        Debug.LogWarning(GetTitle(mission) + " 目标统计: " + mission.count+"/"+GetTargetCount(mission));
        Debug.LogWarning(GetTitle(mission) + " 层级: " + mission.step + "/" + mission.finishStep);

        // Example: target 10, count 9, Check with count 3 gives 12 and sets isFinish; the surplus
        // is lost when Reset later sets count to 0.
        if (mission.count >= GetTargetCount(mission))
        {
            mission.isFinish = true;
        }

        UpdateMission();

        Debug.LogWarning("------------------------------");
    }

    private static void UpdateMission() {
        if (onUpdateMission != null) {
            onUpdateMission();
        }
        SystemManager.UpdatePlayerData();
    }

    public static Mission GetMission(MissionType type)
    {
        // Indexes the list by the enum's number; this throws if Refresh has not filled the list
        // that far.
        return SystemManager.GetPlayerData().missions[(int)type];
    }

    public static bool IsHaveMissionFinished()
    {
        // Scans only the first MissionType.Count entries and stops at the first finished one.
        for (int i = 0; i < (int)MissionType.Count; i++)
        {
            if (GetMission((MissionType)i).isFinish)
                return true;
        }

        return false;
    }

    public static void Finished(Mission mission)
    {
        GetReward(mission);
        // Reset advances the step; once step reaches finishStep, Check treats the mission as fully
        // done and ignores it.
        Reset(mission);

        UpdateMission();
    }

    private static void Reset(Mission mission)
    {
        mission.count = 0;
        mission.step++;
        mission.isFinish = false;
    }

    public static int GetTargetCount(Mission mission)
    {
        // Target for the current step; step must stay below the row length or the lookup goes out
        // of range.
        return GameConst.missionTargetCount[mission.type][mission.step];
    }

    public static string GetInfo(Mission mission)
    {
        return GameConst.missionInfo[mission.type][mission.step];
    }

    public static string GetTitle(Mission mission)
    {
        return GameConst.missionTitle[mission.type];
    }

    public static void GetReward(Mission mission)
    {
        // The reward row is read as type/count pairs: even index i holds the MissionReward type
        // and i + 1 its count, so a four-string row yields two rewards from indices 0/1 and 2/3.
        // Types other than Coin and Gem fall through the switch and give nothing.
        for (int i = 0; i < GameConst.missionReward[mission.type].Length; i++)
        {
            if (i % 2 == 0)
            {
                int type = GameTools.String2Int(GameConst.missionReward[mission.type][i]);
                int count = GameTools.String2Int(GameConst.missionReward[mission.type][i + 1]);

                switch ((MissionReward)type)
                {
                    case MissionReward.Coin:
                        SystemManager.AddCoin(count);
                        SystemManager.AddHint(HintType.Coin, count, 0);
                        break;
                    case MissionReward.Gem:
                        SystemManager.AddGem(count);
                        SystemManager.AddHint(HintType.Gem, count, 0);
                        break;
                }
            }
        }

        // Called once after every pair has been processed.
        UIManager.ShowMessageHint();
    }
    private static bool IsFinishAllStep(Mission mission)
    {
        return mission.step >= mission.finishStep;
    }

    public static void Go(Mission mission)
    {
        // Sends the player to where the mission can be advanced: a game mode, the upgrade panel,
        // the currency shop or the shop; types not listed here do nothing.
        switch ((MissionType)mission.type)
        {
            case MissionType.LevelWin:
            case MissionType.HeadShot:
            case MissionType.UseGrenade:
            case MissionType.UseRevive:
            case MissionType.UseSupport:
            case MissionType.UseBlood:
                UIManager.GoModeGeneral();
                break;
            case MissionType.KillEnemy:
                UIManager.GoModeEndless();
                break;
            case MissionType.UpgradeLevelWeapon:
            case MissionType.UpgradeLevelArmor:
            case MissionType.UpgradeQualityWeapon:
                UIManager.GetInstance().ShowUpgradePanel();
                break;
            case MissionType.BuyGem:
                UIManager.ShowCurrencyShop();
                break;
            case MissionType.GetGrenade:
                // The shop selection is written to GameConst before ShowPanel is called.
                GameConst.equipmentType = EquipmentType.Prop;
                GameConst.shopEquipment = EquipmentManager.GetProp(PropIndex.Grenade);
                UIManager.GetInstance().ShowPanel("Panel_Shop");
                break;
            case MissionType.GetBlood:
                GameConst.equipmentType = EquipmentType.Prop;
                GameConst.shopEquipment = EquipmentManager.GetProp(PropIndex.Blood);
                UIManager.GetInstance().ShowPanel("Panel_Shop");
                break;
            case MissionType.GetSupport:
                GameConst.equipmentType = EquipmentType.Prop;
                GameConst.shopEquipment = EquipmentManager.GetProp(PropIndex.Support);
                UIManager.GetInstance().ShowPanel("Panel_Shop");
                break;
            case MissionType.GetWeapon:
                // Only the equipment type is set here; shopEquipment keeps whatever value it
                // already had.
                GameConst.equipmentType = EquipmentType.LightWeapon;
                UIManager.GetInstance().ShowPanel("Panel_Shop");
                break;
        }
    }
}
