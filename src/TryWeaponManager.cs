/*
 * Handles the trial weapon offered on two levels: level 6 lends weapon 12 and level 9 lends weapon
 * 7. Each applies only at its own tryWeaponStep, 0 then 1, and only while the player does not own
 * that weapon. GetTalkText supplies the briefing and closing lines for those levels. StepDone
 * advances the step and saves, which moves the offer on to the next level.
 */
using UnityEngine;

public class TryWeaponManager
{
    private static Equipment tryWeapon;

    public static bool IsTry()
    {
        return !IsHadTryWeapon() && IsInTryMap();
    }

    public static bool IsHadTryWeapon()
    {
        return EquipmentManager.GetWeapon(GetWeaponIndex()).isGot;
    }

    public static bool IsInTryMap()
    {
        int step = SystemManager.GetPlayerData().tryWeaponStep;
        return (GameConst.levelID == 6 && step == 0)
            || (GameConst.levelID == 9 && step == 1);
    }

    public static Equipment GetWeapon()
    {
        // Builds a new Equipment on every call and keeps it in tryWeapon.
        tryWeapon = EquipmentManager.NewWeapon(GetWeaponIndex(), 3, 59, 0, false);
        return tryWeapon;
    }

    public static string GetTalkText(bool isGameFinish)
    {
        string text = string.Empty;
        if (isGameFinish)
        {
            switch (GameConst.levelID)
            {
                case 6:
                    text = "感觉怎么样？现在你可以更便宜的获得这把强力武器哦。";
                    break;
                case 9:
                    text = "想得到他吗？现在在打折哦。";
                    break;
            }
        }
        else
        {
            switch (GameConst.levelID)
            {
                case 6:
                    text = "我们侦察到敌人布置了强力的狙击手，这把煌龙应该可以帮你解决问题。";
                    break;
                case 9:
                    text = "嗨，我们刚得到了一个大家伙，你来测试一下它的威力吧。";
                    break;
            }
        }

        return text;
    }

    /// <summary>
    /// Any other level returns 0, so IsHadTryWeapon checks weapon 0 there.
    /// </summary>
    private static int GetWeaponIndex()
    {
        int index = 0;
        switch (GameConst.levelID)
        {
            case 6: index = 12; break;
            case 9: index = 7; break;
        }
        return index;
    }

    public static void StepDone()
    {
        SystemManager.GetPlayerData().tryWeaponStep++;
        SystemManager.UpdatePlayerData();
    }
}
