using UnityEngine;

/// <summary>
/// Root of the in-game interface (UI/GameUIManager, made by SceneManager for every level): the
/// HUD (PanelGame), the pause overlay, the result screen, the popup layer and the input box. It
/// also clears the round state an earlier level may have left behind.
/// </summary>
public class GameUIManager : MonoBehaviour
{
    /// <summary>
    /// Layer for popups (messages, talk, hit splashes) over the game.
    /// </summary>
    public static GameObject panelEffects;
    /// <summary>
    /// Layer for HUD items such as the reload progress.
    /// </summary>
    public static GameObject panelGameParent;

    public AudioClip SoundBulletFly0;
    public AudioClip SoundBulletFly1;

    private static GameUIManager instance;
    private static PanelGame panelGame;
    private static GameObject box;

    private PanelPause panelPause;
    private PanelGameFinish panelGameFinish;
    private ItemKillCount itemKillCount;
    private int killCount;
    private bool isCanTouch = true;
    private bool isGameFinish;

    void Awake()
    {
        instance = this;
        panelEffects = transform.FindChild("UI Root/Panel_Effects").gameObject;
        panelGameParent = transform.FindChild("UI Root/Panel_Game").gameObject;
        panelGame = panelGameParent.GetComponent<PanelGame>();
        panelPause = GameTools.GetComponent<PanelPause>(gameObject, "UI Root/Panel_Pause");
        panelGameFinish = GameTools.GetComponent<PanelGameFinish>(gameObject, "UI Root/Panel_GameFinish");
        box = transform.FindChild("UI Root/Sprite_Box").gameObject;

        GameConst.isReloading = false;
        GameConst.isMissionShoot = false;
        GameConst.isInvincible = false;
        GameConst.isShowScope = false;
        GameConst.shootTime = 0f;
    }

    public static GameUIManager GetInstance()
    {
        return instance;
    }

    public static PanelGame GetPanelGame()
    {
        return panelGame;
    }

    /// <summary>
    /// The box over the whole screen that takes every tap while it shows.
    /// </summary>
    public static void ShowBox(bool isShow)
    {
        box.SetActive(isShow);
    }

    public static void ShowMessageHelp()
    {
        MessageHelp message = UIManager.LoadMessage("Message_Help", panelEffects) as MessageHelp;
        message.Init();
    }

    public static void ShowMessageHint()
    {
        MessageHint message = UIManager.LoadMessage("Message_Hint", panelEffects) as MessageHint;
        message.Init(SystemManager.GetHints());
    }

    public static void FrontSightAnimation(int status)
    {
        panelGame.FrontSightAnimation(status);
    }

    public static void FrontSightColor(bool isSightEnemy)
    {
        panelGame.FrontSightColor(isSightEnemy);
    }

    /// <summary>
    /// Plays one of the two bullet fly-by sounds (index 0 or 1).
    /// </summary>
    public static void PlayBulletFlySound(int index)
    {
        AudioClip clip = index == 0 ? instance.SoundBulletFly0 : instance.SoundBulletFly1;
        if (clip != null)
        {
            instance.audio.PlayOneShot(clip);
        }
    }

    public bool IsCanTouch()
    {
        return isCanTouch;
    }

    public void UseTouch(bool isCanTouch)
    {
        this.isCanTouch = isCanTouch;
    }

    public void ShowPausePanel(bool isShow)
    {
        panelPause.gameObject.SetActive(isShow);
        GameTools.GamePause(isShow);
    }

    /// <summary>
    /// Ends the round once: input stops and the result screen opens.
    /// </summary>
    public void GameFinish(bool isWin)
    {
        if (isGameFinish)
        {
            return;
        }
        isGameFinish = true;
        UseTouch(false);

        // The endless level reports no level start, so it reports no end either.
        if (GameConst.levelID != 0)
        {
            UmengManager.EndLevel(isWin);
        }
        if (isWin)
        {
            MissionManager.Check(MissionType.LevelWin, 1);
        }

        panelGameFinish.gameObject.SetActive(true);
        panelGameFinish.Init(isWin);
    }

    /// <summary>
    /// Counts a kill into the streak. The streak counter shows for 7 s after each kill; when it
    /// runs out the streak starts over.
    /// </summary>
    public void ShowKillCount(bool isHeadShot)
    {
        if (itemKillCount == null)
        {
            itemKillCount = UIManager.GetInstance().LoadItem("Item_KillCount", panelGame.itemKillCountParent) as ItemKillCount;
        }
        killCount++;
        StatisticsManager.AddKillMaxCount(killCount);
        itemKillCount.Init(killCount, isHeadShot, OnKillCountReset);
    }

    private void OnKillCountReset()
    {
        killCount = 0;
    }

    public void HideArrow(bool isLeft)
    {
        panelGame.HideArrow(isLeft);
    }

    public void ShowArrow()
    {
        panelGame.ShowAllArrow();
    }

    public void GuideHideArrow()
    {
        panelGame.HideAllArrow();
    }

    public void UpdateBulletCount(string count)
    {
        panelGame.UpdateBulletCount(count);
    }
}
