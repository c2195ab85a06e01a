/*
 * Shows the end-of-run results page and applies that run's rewards. Awake caches every child
 * widget by path, wires the buttons and hides all four pages. Init then picks one page, checking
 * map type first, endless state second and the win flag last, and fills it from StatisticsManager.
 * It credits coins and items through SystemManager and EquipmentManager, and pauses the game on
 * the endless and loss pages. On a general win, stars and the level gift appear later through
 * Invoke by method name, and every button returns through BackMain.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 结算面板
/// </summary>
public class PanelGameFinish : MonoBehaviour
{
    //游戏主体页面
    GameObject winPage;
    GameObject losePage;
    GameObject endlessPage;
    GameObject targetPage;
    //通关奖励
    private const int REWARD_MAX_COUNT = 5;//最多显示5个
    UILabel labelWinCoin;
    UILabel labelEndlessCoin;
    /// <summary>
    /// Holds REWARD_MAX_COUNT reward slots filled in Awake. Win puts exp cards in them from slot 0
    /// and the part reward in the slot right after the last card.
    /// </summary>
    List<ItemReward> itemRewards = new List<ItemReward>();
    //通关条件
    UILabel[] labels = new UILabel[3];
    GameObject[] stars = new GameObject[3];
    //失败原因
    GameObject loseInfoGeneral;
    GameObject loseInfoPK;
    UILabel labelFailReason;
    UILabel labelPKWinScore;
    UILabel labelPKWinLevel;
    UILabel labelPKLoseScore;
    UILabel labelPKLoseLevel;
    //无尽模式关卡数
    UILabel labelWaveCount;
    UILabel labelKillCount;
    UILabel labelHeadShotCount;
    UILabel labelTargetCoin;
    //通关按键
    UIButton buttonAny;
    UIButton buttonTargetAny;
    UIButton buttonConfirm;
    UIButton buttonAgain;
    UIButton buttonEndlessConfirm;
    UIButton buttonEndlessAgain;

    /// <summary>
    /// Every lookup uses a fixed child path. If a child in the prefab is renamed, FindChild returns
    /// null and the following .gameObject or GetComponent call throws here, not later in Init.
    /// </summary>
    private void Awake()
    {
        winPage = transform.FindChild("Win").gameObject;
        losePage = transform.FindChild("Lose").gameObject;
        endlessPage = transform.FindChild("Endless").gameObject;
        targetPage = transform.FindChild("Target").gameObject;
        //通关奖励
        loseInfoGeneral = transform.FindChild("Lose/Info_General").gameObject;
        loseInfoPK = transform.FindChild("Lose/Info_PK").gameObject;
        labelWinCoin = transform.FindChild("Win/Reward/Label_Coin").GetComponent<UILabel>();
        labelEndlessCoin = transform.FindChild("Endless/Reward/Label_Coin").GetComponent<UILabel>();
        labelTargetCoin = transform.FindChild("Target/Reward/Label_Coin").GetComponent<UILabel>();
        labelWaveCount = transform.FindChild("Endless/Condition/Label_WaveCount").GetComponent<UILabel>();
        labelKillCount = transform.FindChild("Endless/Condition/Label_KillCount").GetComponent<UILabel>();
        labelHeadShotCount = transform.FindChild("Endless/Condition/Label_HeadShot").GetComponent<UILabel>();
        // Slot names are built as Item_Reward0 to Item_Reward4, matching REWARD_MAX_COUNT.
        for (int i = 0; i < REWARD_MAX_COUNT; i++)
        {
            itemRewards.Add(transform.FindChild("Win/Items/Item_Reward" + i).GetComponent<ItemReward>());
        }
        labelFailReason = transform.FindChild("Lose/Info_General/Label_Desc").GetComponent<UILabel>();
        labelPKWinLevel = transform.FindChild("Win/PK/Label_Level").GetComponent<UILabel>();
        labelPKWinScore = transform.FindChild("Win/PK/Label_Score").GetComponent<UILabel>();
        labelPKLoseLevel = transform.FindChild("Lose/Info_PK/Label_Level").GetComponent<UILabel>();
        labelPKLoseScore = transform.FindChild("Lose/Info_PK/Label_Score").GetComponent<UILabel>();
        //通关条件
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i] = transform.FindChild("Win/Condition/Label_Condition" + i).GetComponent<UILabel>();
        }

        for (int i = 0; i < stars.Length; i++)
        {
            stars[i] = transform.FindChild("Win/Effects/Star" + i).gameObject;
        }
        //通关按键
        buttonAny = transform.FindChild("Win/Button_Any").GetComponent<UIButton>();
        buttonTargetAny = transform.FindChild("Target/Button_Any").GetComponent<UIButton>();
        // The win page and the target page share OnButtonAny as their continue action.
        EventDelegate.Add(buttonAny.onClick, OnButtonAny);
        EventDelegate.Add(buttonTargetAny.onClick, OnButtonAny);

        buttonConfirm = transform.FindChild("Lose/Button_Confirm").GetComponent<UIButton>();
        EventDelegate.Add(buttonConfirm.onClick, OnButtonConfirm);

        buttonAgain = transform.FindChild("Lose/Button_Again").GetComponent<UIButton>();
        EventDelegate.Add(buttonAgain.onClick, OnButtonAgain);

        buttonEndlessConfirm = transform.FindChild("Endless/Button_Confirm").GetComponent<UIButton>();
        EventDelegate.Add(buttonEndlessConfirm.onClick, OnButtonConfirm);

        buttonEndlessAgain = transform.FindChild("Endless/Button_Again").GetComponent<UIButton>();
        EventDelegate.Add(buttonEndlessAgain.onClick, OnButtonAgain);

        // The lose page's upgrade and shop buttons are wired through GameTools.SetButton and are
        // not kept as fields.
        GameTools.SetButton(gameObject, "Lose/Button_Upgrade", OnButtonUpgrade);
        GameTools.SetButton(gameObject, "Lose/Button_Shop", OnButtonShop);

        // All pages start hidden so that only the page Init activates is visible.
        winPage.SetActive(false);
        losePage.SetActive(false);
        endlessPage.SetActive(false);
        targetPage.SetActive(false);
    }

    /// <summary>
    /// The box is shown on every enable. The target, endless and loss paths hide it in Init, while
    /// the win path keeps it until ShowLevelGift_Invoke hides it.
    /// </summary>
    private void OnEnable()
    {
        GameUIManager.ShowBox(true);
    }

    /// <summary>
    /// 通关界面初始化
    /// </summary>
    /// <param name="isWin">True：通关  False：通关失败</param>
    public void Init(bool isWin)
    {
        // The order of the checks decides the page. A Target map shows the target page even when
        // isWin is false, and an endless run shows the endless page whatever isWin is.
        if (GameConst.mapType == MapType.Target)
        {
            GameUIManager.ShowBox(false);
            targetPage.SetActive(true);
            Target();
        }
        else if (EnemyManager.GetInstance().isEndless)
        {
            endlessPage.SetActive(true);
            GameUIManager.ShowBox(false);
            Endless();
            // Pausing comes after Endless has credited coins and reported the counts.
            GameTools.GamePause(true);
        }
        else
        {
            if (isWin)
            {
                winPage.SetActive(true);
                Win();
            }
            else
            {
                //根据败因显示文字
                if (GameConst.mapType == MapType.Sniper)
                {
                    labelFailReason.text = "失败原因：未消灭所有目标";
                }
                else
                {
                    // Non-sniper losses show one of the two general reasons, chosen by
                    // GameTools.IsRandom(0.5f).
                    labelFailReason.text = GameTools.IsRandom(0.5f) ? "失败原因：火力不足" : "失败原因：护甲值过低";
                }
                GameUIManager.ShowBox(false);
                Lose();
                GameTools.GamePause(true);
            }
        }
    }

    /// <summary>
    /// 目标模式
    /// </summary>
    private void Target()
    {
        // Target mode only shows and credits the collected coins; it grants no items or stars.
        labelTargetCoin.text = StatisticsManager.GetCoinCount().ToString();
        SystemManager.AddCoin(StatisticsManager.GetCoinCount());
        SystemManager.UpdatePlayerData();
    }

    /// <summary>
    /// 胜利
    /// </summary>
    private void Win()
    {
        // All condition labels are hidden first, so a win outside campaign levels 1 to 30 shows
        // none.
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].gameObject.SetActive(false);
        }
        labelPKWinLevel.gameObject.SetActive(false);
        labelPKWinScore.gameObject.SetActive(false);
        // Each met condition adds 0.5 s. Conditions true, false, true show star 0 at 0.5 s and
        // star 2 at 1.0 s, and the gift follows at 2.0 s.
        float delay = 0f;
        // Conditions and stars are only shown on the general maps of levels 1 to 30; other wins
        // keep the condition labels hidden.
        if (GameConst.mapType == MapType.General && GameConst.levelID != 0 && GameConst.levelID < 31)
        {
            // Both arrays are read at indexes 0 to 2, so each must hold at least three entries.
            bool[] conditions = StatisticsManager.GetPassLevelConditions(true);
            string[] conditionInfos = StatisticsManager.GetPassLevelConditionInfo();
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].gameObject.SetActive(true);
                labels[i].text = conditionInfos[i];
                labels[i].color = conditions[i] ? GameConst.COLOR_CONDITION_OK : GameConst.COLOR_CONDITION_FAIL;
                if (conditions[i])
                {
                    delay += 0.5f;
                    // The star methods are found by name, so "ShowWinStar" + i must match an
                    // existing method.
                    Invoke("ShowWinStar" + i, delay);
                }
            }
        }
        // The win total is the level reward plus the coins picked up. For example, a reward of 100
        // and 35 collected shows and adds 135.
        int rewardCoin = StatisticsManager.GetCoinRewards() + StatisticsManager.GetCoinCount();
        labelWinCoin.text = rewardCoin.ToString();
        SystemManager.AddCoin(rewardCoin);

        List<ExpCard> expCards = StatisticsManager.GetExpCardRewards();
        for (int i = 0; i < expCards.Count; i++)
        {
            itemRewards[i].Init("Exp");
            EquipmentManager.AddExpCard((ExpCardType)expCards[i].type);
        }
        UpgradePart part = StatisticsManager.GetPartReward();
        if (part != null)
        {
            // The icon name is built from the part's type, quality and location, for example
            // "Part_0_2_1".
            itemRewards[expCards.Count].Init("Part_" + part.type + "_" + part.quality + "_" + part.location);
            // Type 0 selects the weapon parts and any other type selects the armor parts. The
            // owned entry with the same quality and location gets its count raised by one.
            List<UpgradePart> parts = part.type == 0 ? SystemManager.GetPlayerData().weaponParts : SystemManager.GetPlayerData().armorParts;
            parts.Find(p => p.quality == part.quality && p.location == part.location).count++;
        }
        // When no stars were scheduled, delay stays 0 and the gift appears after 1 s.
        Invoke("ShowLevelGift_Invoke", delay + 1f);

        // The stored star count is only ever raised, so replaying with fewer met conditions keeps
        // the best result.
        if (GameConst.mapType == MapType.General && GameConst.levelID != 0 && GameConst.levelID < 31 && StatisticsManager.GetPassLevelConditionCount() > GameConst.currentMap.starCount)
        {
            GameConst.currentMap.starCount = StatisticsManager.GetPassLevelConditionCount();
        }

        // This is called once, after all coin, exp card, part and star changes for the win.
        SystemManager.UpdatePlayerData();
    }

    /// <summary>
    /// These three methods are reached only through the Invoke names built in Win.
    /// </summary>
    private void ShowWinStar0()
    {
        stars[0].SetActive(true);
    }

    private void ShowWinStar1()
    {
        stars[1].SetActive(true);
    }

    private void ShowWinStar2()
    {
        stars[2].SetActive(true);
    }

    /// <summary>
    /// 通关礼包
    /// </summary>
    private void ShowLevelGift_Invoke()
    {
        // Finishing a level on the try-weapon map completes that try step.
        if (TryWeaponManager.IsInTryMap())
        {
            TryWeaponManager.StepDone();
        }
        // When the player has no try weapon, a talk line and a weapon sale offer for that weapon's
        // index are shown before the level gift.
        if (!TryWeaponManager.IsHadTryWeapon())
        {
            UIManager.ShowTalk(TryWeaponManager.GetTalkText(true), null);
            UIManager.ShowSale(SaleType.Weapon, false, false, TryWeaponManager.GetWeapon().index);
        }
        GameUIManager.ShowBox(false);
        UIManager.ShowLevelGift();
    }

    /// <summary>
    /// 失败
    /// </summary>
    private void Lose()
    {
        losePage.SetActive(true);
        // Level 31 hides the general info and blanks the PK level and score. Every other level
        // hides the PK block instead.
        if (GameConst.levelID == 31)//PK关卡
        {
            loseInfoGeneral.SetActive(false);
            labelPKLoseLevel.text = string.Empty;
            labelPKLoseScore.text = string.Empty;
        }
        else
        {
            loseInfoPK.SetActive(false);
        }
    }

    /// <summary>
    /// 无尽模式显示杀敌数 波次数
    /// </summary>
    private void Endless()
    {
        // Endless coins are credited before the labels are filled, and the kill count is also
        // passed to the kill-enemy mission check.
        SystemManager.AddCoin(StatisticsManager.GetCoinCount());
        labelWaveCount.text = StatisticsManager.GetWaveCount().ToString();
        labelEndlessCoin.text = StatisticsManager.GetCoinCount().ToString();
        labelKillCount.text = StatisticsManager.GetEnemyCount().ToString();
        labelHeadShotCount.text = StatisticsManager.GetHeadShotCount().ToString();
        MissionManager.Check(MissionType.KillEnemy, StatisticsManager.GetEnemyCount());

        //上传本次波次数和杀敌数
        Messager.GetInstance().UploadPoint(StatisticsManager.GetWaveCount(), StatisticsManager.GetEnemyCount());
    }

    /// <summary>
    /// BackMain runs first, then isUpdateMap is set and the follow-up panel is chosen from it.
    /// </summary>
    private void OnButtonAny()
    {
        BackMain();
        // The tank level is no campaign map: its continue returns to the menu.
        GameConst.isUpdateMap = GameConst.levelID != 32;
        UIManager.GetInstance().ShowPanel(GameConst.isUpdateMap ? "Panel_Map" : "Panel_Main");
    }

    private void OnButtonConfirm()
    {
        BackMain();
        UIManager.GetInstance().ShowPanel("Panel_Main");
    }

    /// <summary>
    /// Only leaves to the Main scene; no panel is opened here.
    /// </summary>
    private void OnButtonAgain()
    {
        BackMain();
    }

    private void OnButtonUpgrade()
    {
        BackMain();
        UIManager.GetInstance().ShowPanel("Panel_UpgradeLevel");
    }

    private void OnButtonShop()
    {
        BackMain();
        UIManager.GetInstance().ShowPanel("Panel_Shop");
    }

    /// <summary>
    /// Every button exit goes through here, so the pause Init sets on the endless and loss pages is
    /// always lifted. The UI and models are shown again before the Main scene load starts.
    /// </summary>
    private void BackMain()
    {
        GameTools.GamePause(false);
        UIManager.ShowUI(true);
        ShowModelManager.ShowModels(true);
        SystemManager.LoadScene("Main", true);
    }

    /// <summary>
    /// Exposes the lose page's Again button as a UISprite, the target type that
    /// PanelGuide.ShowPoint accepts.
    /// </summary>
    public UISprite GetButtonAgain()
    {
        return buttonAgain.GetComponent<UISprite>();
    }
}
