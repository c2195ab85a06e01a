using UnityEngine;

/// <summary>
/// What GuideManager shows: the guide panel (UI/Panel_Guide) over the menus or over the game,
/// and the target of each pointing step.
/// </summary>
public static class GuideUIManager
{
    static PanelGuide panelGuide;

    /// <summary>
    /// The panel lives under the in-game effects while a level is loaded (its scene starts before
    /// the loading screen hides the menu), else under the menu effects; a new one is made when the
    /// place changes or the old one was destroyed.
    /// </summary>
    static PanelGuide GetPanel()
    {
        GameObject parent = GameUIManager.panelEffects != null ? GameUIManager.panelEffects : UIManager.panelEffects.gameObject;
        if (panelGuide == null || panelGuide.transform.parent != parent.transform)
        {
            if (panelGuide != null)
            {
                Object.Destroy(panelGuide.gameObject);
            }
            GameObject ui = GameTools.Create("UI/Panel_Guide", parent);
            GameTools.SetLayer(ui, parent.layer);
            panelGuide = ui.GetComponent<PanelGuide>();
        }
        return panelGuide;
    }

    /// <summary>
    /// 显示/隐藏转身箭头
    /// </summary>
    public static void ShowArrow(bool isShow)
    {
        if (isShow)
        {
            GameUIManager.GetPanelGame().ShowAllArrow();
        }
        else
        {
            GameUIManager.GetPanelGame().HideAllArrow();
        }
    }

    public static void Hide()
    {
        GetPanel().Hide();
    }

    public static void ShowBG(bool isShow)
    {
        GetPanel().ShowBG(isShow);
    }

    public static void ShowTalk(string text)
    {
        GetPanel().ShowTalk(text);
    }

    public static void ShowPoint(int step, string text, FingerType type)
    {
        GetPanel().ShowPoint(GetTarget(step), text, type);
    }

    static UISprite GetTarget(int step)
    {
        switch (step)
        {
            case GuideManager.MODE_GENERAL0:
            case GuideManager.MODE_GENERAL1:
                return UIManager.GetModeGeneral();
            case GuideManager.MAP_ICON0:
                return UIManager.GetMapIcon0();
            case GuideManager.MAP_ICON1:
                return UIManager.GetMapIcon1();
            case GuideManager.BUTTON_PLAY0:
            case GuideManager.BUTTON_PLAY1:
                return UIManager.GetPlayButton();
            case GuideManager.MENU_UPGRADE_LEVEL:
                return UIManager.GetMenuUpgradeLevel();
            case GuideManager.BUTTON_UPGRADE_ITEM:
                return UIManager.GetUpgradeItem();
            case GuideManager.SELECT_EXPCARD:
                return UIManager.GetExpCard();
            case GuideManager.BUTTON_ACCEPT:
                return UIManager.GetButtonAccept();
            case GuideManager.BUTTON_UPGRADE_LEVEL:
                return UIManager.GetButtonUpgradeLevel();
            case GuideManager.BUTTON_BACK:
                return UIManager.GetButtonBack();
            case GuideManager.AIM:
            case GuideManager.FIND_ENEMY:
                return GameUIManager.GetPanelGame().GetSpriteAim();
            case GuideManager.SQUAT:
                return GameUIManager.GetPanelGame().GetSpriteSquat();
            case GuideManager.SHOOT:
            case GuideManager.HIT_ENEMY:
                return GameUIManager.GetPanelGame().GetSpriteShoot();
            case GuideManager.GRENADE:
                return GameUIManager.GetPanelGame().GetSpriteGrenade();
            case GuideManager.BLOOD:
                return GameUIManager.GetPanelGame().GetSpriteBlood();
            case GuideManager.ARROW:
                return GameUIManager.GetPanelGame().GetSpriteArrow();
            case GuideManager.SUPPORT:
                return GameUIManager.GetPanelGame().GetSpriteSupport();
            case GuideManager.CHANGE_WEAPON:
                return GameUIManager.GetPanelGame().GetChangeWeapon();
        }
        return null;
    }

    /// <summary>
    /// Turns the pointer off; its finger goes with it (ItemFinger destroys itself when disabled).
    /// </summary>
    public static void HideAllPoint()
    {
        GetPanel().transform.FindChild("Point").gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the top box that blocks taps; with seconds above 0 it lifts itself after that time,
    /// with 0 it stays until Hide.
    /// </summary>
    public static void ShowBox(int seconds)
    {
        PanelGuide panel = GetPanel();
        panel.CancelInvoke("HideBox");
        panel.ShowBox();
        if (seconds > 0)
        {
            panel.Invoke("HideBox", seconds);
        }
    }

    public static void ShowGift()
    {
        GetPanel().ShowGift();
    }
}
