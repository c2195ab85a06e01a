/*
 * Drives the top bar: it shows coin, gem and power counts, fits its background, top strip,
 * particle effect and menu buttons to whichever panel is named, and routes its buttons. Awake
 * looks up child widgets by path and wires the button handlers. Start subscribes Show to
 * player-data updates, draws once and opens the main panel; OnDestroy removes the subscription.
 * Other code keeps the bar in step with the panel in front through ChangeBG, ShowBackButton and
 * ShowBox.
 */
using UnityEngine;

public class PanelTop : MonoBehaviour 
{
    /// <summary>
    /// Paths are relative to this object and must match the child hierarchy by name, since Awake
    /// resolves each one from here.
    /// </summary>
    const string COIN = "Coin/Label_Number";
    const string GEM = "Gem/Label_Number";
    const string POWER = "Power/Label_Number";
    const string BUTTON_BACK = "Button_Back";
    const string BUTTON_SET = "Button_Set";
    const string BUTTON_SIGN = "Button_Sign";
    const string BUTTON_SIGN_NOTIFY = "Button_Sign/NotifyIcon";
    const string BUTTON_ABOUT = "Button_About";
    const string BUTTON_HELP = "Button_Help";
    const string BUTTON_MOREGAMES = "Button_MoreGames";
    const string BG = "Panel_BG/Sprite_BG";
    const string BOX = "Sprite_Box";
	const string TOP = "Bg_Top";
    const string LABEL_BACK = "Button_Back/Label_Text";
    UILabel labelCoin;
    UILabel labelGem;
    UILabel labelPower;
    UILabel labelBack;
    UISprite spriteBack;
    UISprite spriteBG;
    UISprite spriteBox;
    UISprite spriteTop;
    UIButton buttonCurrency;
    GameObject buttonSet;
    GameObject buttonSign;
	GameObject buttonSignNotify;
    GameObject buttonAbout;
    GameObject buttonHelp;
    GameObject buttonMoreGames;
    GameObject effectSystem;
    /// <summary>
    /// Chooses what the back button does: false calls Exit on the singleton queried in Awake, true
    /// steps back through UIManager. Only ShowBackButton sets it.
    /// </summary>
    bool isBack = false;
    /// <summary>
    /// Read once in Awake, so the more-games button on the main panel reflects the value at that
    /// moment only.
    /// </summary>
    bool hasMoreGames = false;

    void Awake()
    {
        // Lookups happen in Awake so the fields are filled before Start calls Show, which uses the
        // labels and the notify icon directly.
        labelCoin = GameTools.GetComponent<UILabel>(gameObject, COIN);
        labelGem = GameTools.GetComponent<UILabel>(gameObject, GEM);
        labelPower = GameTools.GetComponent<UILabel>(gameObject, POWER);
        labelBack = GameTools.GetComponent<UILabel>(gameObject, LABEL_BACK);
        spriteBack = GameTools.GetComponent<UISprite>(gameObject, BUTTON_BACK);
        spriteBG = GameTools.GetComponent<UISprite>(gameObject, BG);
        spriteBox = GameTools.GetComponent<UISprite>(gameObject, BOX);
        spriteTop = GameTools.GetComponent<UISprite>(gameObject, TOP);
        effectSystem = GameTools.GetGameObject(gameObject, "Particle System");
        buttonSet = GameTools.GetGameObject(gameObject, BUTTON_SET);
        buttonSign = GameTools.GetGameObject(gameObject, BUTTON_SIGN);
		buttonSignNotify = GameTools.GetGameObject(gameObject, BUTTON_SIGN_NOTIFY);
        buttonAbout = GameTools.GetGameObject(gameObject, BUTTON_ABOUT);
        buttonHelp = GameTools.GetGameObject(gameObject, BUTTON_HELP);
        buttonMoreGames = GameTools.GetGameObject(gameObject, BUTTON_MOREGAMES);
        GameTools.SetButton(gameObject, BUTTON_BACK, OnButtonBack);
        GameTools.SetButton(gameObject, BUTTON_SET, OnButtonSet);
        GameTools.SetButton(gameObject, BUTTON_SIGN, OnButtonSign);
        GameTools.SetButton(gameObject, BUTTON_ABOUT, OnButtonAbout);
        GameTools.SetButton(gameObject, BUTTON_HELP, OnButtonHelp);
        GameTools.SetButton(gameObject, BUTTON_MOREGAMES, OnButtonMoreGames);
        // Both plus buttons share one handler, so coin and gem open the same shop.
        GameTools.SetButton(gameObject, "Coin/Button_Plus", OnButtonCurrency);
        GameTools.SetButton(gameObject, "Gem/Button_Plus", OnButtonCurrency);
        hasMoreGames = RaldabexPayObserver.instance.HasMoreGames();
    }

    void Start()
    {
        // Subscribed before the first Show so any later player-data change refreshes the counts,
        // until the bar is destroyed.
        SystemManager.GetInstance().onUpdatePlayerData += Show;
        Show();
        // Opening Panel_Main here makes the main panel the first one shown once the bar has
        // started.
        UIManager.GetInstance().ShowPanel("Panel_Main");
    }

    void OnDestroy()
    {
        // Pairs with the subscription in Start; without it the event would keep calling Show on a
        // destroyed bar.
        SystemManager.GetInstance().onUpdatePlayerData -= Show;
    }

    void Show()
    {
        labelCoin.text = SystemManager.GetCoinCount().ToString();
        labelGem.text = SystemManager.GetGemCount().ToString();
        // Power gets an X prefix, e.g. power 3 reads X3.
        labelPower.text = "X" + SystemManager.GetPlayerData().power;
        // The sign-in badge shows only on a new day while that day's gift is unclaimed; the next
        // data update after claiming hides it.
        buttonSignNotify.SetActive(DataManager.GetInstance().gameData.timeLine.isNewDay && !DataManager.GetInstance().gameData.timeLine.isGotGift);
    }

    public void ShowBackButton(bool isBack)
    {
        this.isBack = isBack;
        // The label reads back when isBack is true and exit otherwise, matching what OnButtonBack
        // will do.
        labelBack.text = isBack ? "返回" : "退出";
    }

    public void ChangeBG(string name)
    {
        string spriteName = string.Empty;
        switch (name)
        {
            case "Panel_Main":
                spriteName = "Bg_Main";
                break;
            case "Panel_Map":
                spriteName = "Bg_Map";
                break;
            default:
                spriteName = "Bg_General";
                break;
        }

        switch (name)
        {
            case "Panel_Main":
            case "Panel_Mission":
                spriteTop.gameObject.SetActive(true);
                break;
            default:
                spriteTop.gameObject.SetActive(false);
                break;
        }

        // The background is null-checked, so a bar without Panel_BG/Sprite_BG still switches its
        // strip, effect and buttons.
        if (spriteBG != null)
        {
            spriteBG.spriteName = spriteName;
        }

        if (name == "Panel_Map")
        {
            effectSystem.SetActive(true);
        }
        else
        {
            effectSystem.SetActive(false);
        }

        if (name == "Panel_Main")
        {
            buttonSet.SetActive(true);
            buttonSign.SetActive(true);
            buttonAbout.SetActive(true);
            buttonHelp.SetActive(true);
            buttonMoreGames.SetActive(hasMoreGames);
        }
        else
        {
            buttonSet.SetActive(false);
            buttonSign.SetActive(false);
            buttonAbout.SetActive(false);
            buttonHelp.SetActive(false);
            buttonMoreGames.SetActive(false);
        }
    }

    public void ShowBox(bool isShow)
    {
        spriteBox.gameObject.SetActive(isShow);
    }

    void OnButtonBack()
    {
        if (!isBack)
        {
            RaldabexPayObserver.instance.Exit();
        }
        else
        {
            UIManager.GetInstance().OnButtonBack();

            // Going back also completes the tutorial step when the guide is waiting on the back
            // button; the exit branch never advances it.
            if (GuideManager.GetStep() == GuideManager.BUTTON_BACK)
            {
                GuideManager.StepDone();
            }
        }
    }

    void OnButtonSet()
    {
        UIManager.GetInstance().ShowPanel("Panel_Set");
    }

    void OnButtonSign()
    {
        UIManager.GetInstance().ShowPopup("Popup_Gift");
    }

    void OnButtonAbout()
    {
        UIManager.ShowMessageAbout();
    }

    void OnButtonHelp()
    {
        UIManager.ShowMessageHelp();
    }

    void OnButtonMoreGames()
    {
        RaldabexPayObserver.instance.ViewMoreGames();
    }

    void OnButtonCurrency()
    {
        UIManager.ShowCurrencyShop();
    }

    /// <summary>
    /// Returns the back-button sprite cached in Awake; it is null if called before Awake has run.
    /// </summary>
    public UISprite GetButtonBack()
    {
        return spriteBack;
    }
}
