/*
 * Persistent singleton that owns the menu UI: it loads panels from Resources on first use, caches
 * them by name and switches between them. ShowPanel records the new name, asks the old panel to
 * Close with the new panel as its successor, and pushes the name onto a history list that
 * BackPanel pops. Popups, messages, sales and talk bubbles are instantiated fresh each time and
 * parented to an effects panel, chosen in several cases by whether this UI is active. It also
 * holds guide-step hooks, sound playback, screen-size conversions and getters for sprites inside
 * the cached panels.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// History of panel names, newest last; ShowPanel adds each shown panel, including repeats.
    /// </summary>
    private List<string> mPanelStack = new List<string>();
    /// <summary>
    /// Each panel is instantiated once and reused from here for every later show.
    /// </summary>
    private Dictionary<string, PanelBasic> mPanels = new Dictionary<string, PanelBasic>();
    #region "已加载资源"
    private string currentPanelName;
    private PanelBasic currentPanel;
    private UIRoot uiRoot;
    public static PanelEffects panelEffects;
    /// <summary>
    /// These typed references are filled the first time each panel goes through ShowPanel; the
    /// sprite getters below read them and find null before that.
    /// </summary>
    private PanelMain panelMain;
    private PanelMap panelMap;
    private PanelReady panelReady;
    private PanelTop panelTop;
    private PanelUpgradeLevel panelUpgradeLevel;
    private PanelExpCards panelExpCards;
    #endregion

    private static UIManager instance;

    private string oldPanelName;

    public AudioClip SoundLockClose,
                     SoundLockOpen,
                     SoundEnter,
                     SoundGetItem,
                     SoundMissionComplete;

    private static Dictionary<string, int> bg;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        // Keeps the device screen from dimming while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        uiRoot = GameTools.GetComponent<UIRoot>(gameObject, "UI Root");
        panelEffects = GameTools.GetComponent<PanelEffects>(gameObject, "UI Root/Panel_Effects");
        panelTop = GameTools.GetComponent<PanelTop>(uiRoot.gameObject, "Panel_Top");
    }

    public static UIManager GetInstance()
    {
        return instance;
    }

    public static void ShowUI(bool isShow)
    {
        instance.gameObject.SetActive(isShow);
    }

    public void ShowInitPanel()
    {
    }

    public void ShowTopPanel()
    {
        panelTop.gameObject.SetActive(true);

        // A guide at its TALK_START step takes priority; the daily gift popup appears only on a
        // new day, and only once the guide has reached FINISH.
        if (GuideManager.GetStep() == GuideManager.TALK_START)
        {
            GuideManager.Guide();
        }
        else
            if (DataManager.GetInstance().gameData.timeLine.isNewDay && GuideManager.GetStep() == GuideManager.FINISH)
            {
                ShowPopup("Popup_Gift");
            }
    }

    public void ShowMainPanel()
    {
        ShowPanel("Panel_Main");
    }

    public void ShowUpgradePanel()
    {
        // Opens the quality upgrade panel when EquipmentManager.IsCanUpgrade accepts the equipment
        // chosen for upgrade, and the level upgrade panel otherwise.
        bool isCanUpgradeQuality = EquipmentManager.IsCanUpgrade(EquipmentManager.GetUpgradeEquipment());

        if (isCanUpgradeQuality)
        {
            ShowPanel("Panel_UpgradeQuality");
        }
        else
        {
            ShowPanel("Panel_UpgradeLevel");
        }
    }

	public void ShowPanel(string name) 
	{
        PanelBasic panel = GetUI(name);
        currentPanel = panel;
        // The back button is hidden only on Panel_Main.
        panelTop.ShowBackButton(name != "Panel_Main");

        switch (name)
        {
            case "Panel_Main": 
                if (panelMain == null)
                {
                    panelMain = panel as PanelMain;
                }
                // Entering the main panel advances the guide when it is waiting at TALK_UI1.
                if (GuideManager.GetStep() == GuideManager.TALK_UI1)
                {
                    GuideManager.Guide();
                }
                break;
            case "Panel_Map":
                if (panelMap == null)
                {
                    panelMap = panel as PanelMap;
                } 
                break;
            case "Panel_Ready": 
                if (panelReady == null)
                {
                    panelReady = panel as PanelReady;
                }
                break;
            case "Panel_UpgradeLevel":
                if (panelUpgradeLevel == null)
                {
                    panelUpgradeLevel = panel as PanelUpgradeLevel;
                }
                break;
            case "Panel_ExpCards":
                if (panelExpCards == null)
                {
                    panelExpCards = panel as PanelExpCards;
                }
                break;
        }

        // When a panel is already current, the new one is shown only after the old one's Close
        // finishes its leave transition and calls Refresh on it; the very first panel is refreshed
        // at once. currentPanelName is updated before Close, so ChangeBG, called from that later
        // Refresh, sees the new name.
        if(currentPanelName != null)
        {
            oldPanelName = currentPanelName;
            currentPanelName = name;
            ClosePanel(oldPanelName, panel);
        }
        else
        {
            currentPanelName = name;
            panel.Refresh();
        }
        // The name is pushed even if it matches the current panel, so showing a panel twice leaves
        // two entries.
        mPanelStack.Add(name); 
	}

    public string GetOldPanel()
    {
        return oldPanelName;
    }

	public void ClosePanel(string name, PanelBasic nextPanel) 
	{
        // If the name was never loaded, nothing is closed and this call does not refresh
        // nextPanel.
        if (mPanels.ContainsKey(name))
        {
            PanelBasic panel = mPanels[name];
            panel.Close(nextPanel);
        }
	}

    public void BackPanel()
    {
        // Example: with [Main, Map, Ready], Map is read, Ready and Map are both removed, and
        // ShowPanel pushes Map back, leaving [Main, Map]. With a single entry there is nothing to
        // go back to.
        if (mPanelStack.Count > 1)
        {
            string name = mPanelStack[mPanelStack.Count - 2];
            mPanelStack.RemoveAt(mPanelStack.Count - 1);
            mPanelStack.RemoveAt(mPanelStack.Count - 1);
            ShowPanel(name);
        }
    }

    public void ChangeBG()
    {
        // Uses the name set by ShowPanel, so the background reflects the panel being entered.
        panelTop.ChangeBG(currentPanelName);
    }

    public void OnButtonBack()
    {
        // Each panel decides what back does through its Back override; PanelBasic's default does
        // nothing.
        currentPanel.Back();
    }

    private PanelBasic GetUI(string name)
    {
        PanelBasic panel;
        // Loads and caches a panel on first request; later calls with the same name return the
        // same instance.
        if (mPanels.ContainsKey(name))
        {
            panel = mPanels[name];
        }
        else
        {
            panel = LoadUI(name);
            mPanels[name] = panel;
        }
        return panel;
    }

    private PanelBasic LoadUI(string name)
    {
        // Panel prefabs are parented under the UI Root and must carry a PanelBasic component.
        GameObject ui = LoadObject(name, uiRoot.gameObject);
        return ui.GetComponent<PanelBasic>();
    }

    public ItemBasic LoadItem(string name, GameObject root = null)
    {
        GameObject ui = LoadObject(name, root);
        return ui.GetComponent<ItemBasic>();
    }

    public static void ShowSniperRequire(bool hasSniper, int fireValue)
    {
        GameObject parent = panelEffects.gameObject;
        MessageSniperRequire message = LoadMessage("Message_Sniper_Require", parent) as MessageSniperRequire;
        message.Init(hasSniper, fireValue);
        GameTools.SetLayer(message.gameObject, parent.layer);
    }

    public static void ShowAsk(string largeText, string smallText, string accept, string cancel, MessageAsk.OnAccept oa, MessageAsk.OnCancel oc)
    {
        // When this UI's GameObject is inactive, the dialog goes to GameUIManager's effects panel;
        // either way its layer is set to its parent's layer.
        GameObject parent = instance.gameObject.activeSelf ? panelEffects.gameObject : GameUIManager.panelEffects;
        MessageAsk message = LoadMessage("Message_Ask", parent) as MessageAsk;
        message.Init(largeText, smallText, accept, cancel, oa, oc);
        GameTools.SetLayer(message.gameObject, parent.layer);
    }

    public static MessageBasic LoadMessage(string name, GameObject parent)
    {
        GameObject ui = instance.LoadObject(name, parent);
        return ui.GetComponent<MessageBasic>();
    }

    public static void ShowLevelGift()
    {
        LoadMessage("Message_LevelGift", GameUIManager.panelEffects);
    }

    public static void ShowLevelGiftGetAll()
    {
        LoadMessage("Message_LevelGiftGetAll", GameUIManager.panelEffects);
    }

    private static SaleBasic LoadSale(string name)
    {
        // Instantiated without a root, then parented to the UI Root itself rather than to an
        // effects panel.
        GameObject ui = instance.LoadObject(name);
        SaleBasic sale = ui.GetComponent<SaleBasic>();
        GameTools.SetParent(ui, instance.uiRoot.gameObject);
        return sale;
    }

    public GameObject LoadObject(string name, GameObject root = null)
    {
        // Loads the prefab at "UI/" plus the name; when root is null, the instance is left
        // unparented.
        GameObject ui = Instantiate(Resources.Load("UI/" + name)) as GameObject;
        if (root != null)
        {
            GameTools.SetParent(ui, root);
        }
        return ui;
    }

    public PanelBasic ShowPopup(string name)
    {
        // Popups are shown without closing the current panel and without touching currentPanelName
        // or the history list.
        PanelBasic panel = GetUI(name);
        panel.Refresh();
        return panel;
    }

    public static void ShowCurrencyShop()
    {
        // The game is paused before the shop opens.
        GameTools.GamePause(true);
        GameObject parent = instance.gameObject.activeSelf ? panelEffects.gameObject : GameUIManager.panelEffects;
        GameObject ui = GameTools.Create("UI/Popup_CurrencyShop", parent);
        GameTools.SetLayer(ui, parent.layer);
    }

    /// <summary>
    /// With random set, saleType is ignored and First is never chosen; weaponIndex -1 means pick
    /// from the player's sale weapons.
    /// </summary>
    public static void ShowSale(SaleType saleType, bool random = false, bool isTimeLimit = false, int weaponIndex = -1)
    {
        int index = 0;
        if (random)
        {
            int[] indexes = new int[] {
                (int)SaleType.Currency,
                (int)SaleType.Prop,
                (int)SaleType.Weapon,
            };
            // Random.Range with integers excludes the upper bound, so each of the three kinds has
            // an equal chance.
            index = indexes[Random.Range(0, indexes.Length)];
        }
        else
        {
            index = (int)saleType;
        }
        switch (index)
        {
            case (int)SaleType.First:
                SaleFirst first = LoadSale("Sale_First") as SaleFirst;
                first.Init(new Sale(1, 5000, 10));
                break;
            case (int)SaleType.Currency:
                SaleCurrency currency = LoadSale("Sale_Currency") as SaleCurrency;
                if (isTimeLimit)
                {
                    currency.Init(new Sale(true, 50000, 500));
                }
                else
                {
                    currency.Init(new Sale(false, 2000, 200));
                }
                break;
            case (int)SaleType.Prop:
                SaleProp prop = LoadSale("Sale_Prop") as SaleProp;
                prop.Init(new Sale(false, 3, 3, 3,0));
                break;
            case (int)SaleType.Weapon:
                // -1 picks a random index from the player's saleWeaponsIndex; an empty list falls
                // back to a non-random currency sale with the same time-limit flag.
                if (weaponIndex == -1)
                {
                    PlayerData data = SystemManager.GetPlayerData();
                    List<int> weapons = data.saleWeaponsIndex;
                
                    if (weapons.Count > 0)
                    {
                        int saleWeaponIndex = weapons[Random.Range(0, weapons.Count)];
                        Equipment weapon = EquipmentManager.NewWeapon(saleWeaponIndex, 3, 59, 0, true);
                        SaleWeapon sWeapon = LoadSale("Sale_Weapon") as SaleWeapon;
                        sWeapon.Init(new Sale(isTimeLimit, weapon));
                    }
                    else
                    {
                        ShowSale(SaleType.Currency, false, isTimeLimit);
                    }
                }
                else
                {
                    Equipment weapon = EquipmentManager.NewWeapon(weaponIndex, 3, 59, 0, true);
                    SaleWeapon sWeapon = LoadSale("Sale_Weapon") as SaleWeapon;
                    sWeapon.Init(new Sale(isTimeLimit, weapon));
                }
                break;
        }
    }

    public static void ShowMessageHint()
    {
        GameObject parent = instance.gameObject.activeSelf ? panelEffects.gameObject : GameUIManager.panelEffects;
        MessageHint message = LoadMessage("Message_Hint", parent) as MessageHint;
        message.Init(SystemManager.GetHints());
    }

    public static void ShowMessageRevival(MessageRevival.OnAccept oa, MessageRevival.OnCancel oc)
    {
        MessageRevival message = LoadMessage("Message_Revival", GameUIManager.panelEffects) as MessageRevival;
        message.Init(oa, oc);
    }
    public static void ShowMessageAbout()
    {
        MessageAbout message = LoadMessage("Message_About", panelEffects.gameObject) as MessageAbout;
        message.Init();
    }

    public static void ShowMessageHelp()
    {
        MessageHelp message = LoadMessage("Message_Help", panelEffects.gameObject) as MessageHelp;
        message.Init();
    }

    public static void ShowTalk(string text, ItemTalk.OnFinish of)
    {
        // Prefers GameUIManager's effects panel when it exists and is active; otherwise uses this
        // UI's effects panel.
        GameObject parent = GameUIManager.panelEffects != null && GameUIManager.panelEffects.activeSelf ?
                            GameUIManager.panelEffects : panelEffects.gameObject;
        ItemTalk talk = instance.LoadItem("Item_Talk", parent) as ItemTalk;
        talk.Init(text, of);
    }
    #region "特效"
    public void CreateEffect(EffectType type)
    {
        panelEffects.CreateEffect(type);
    }

    public void SetMapIconArrowParent(GameObject parent)
    {
        panelMap.SetMapIconArrowParent(parent);
    }

    public void AreaCenterOn(GameObject target)
    {
        panelMap.CenterOn(target);
    }
    #endregion

    public static float GetScreenWidth()
    {
        // Converts the screen width into UI units for a UI maximumHeight units tall. The
        // arithmetic is integer until the float return, so a 1920 by 1080 screen with
        // maximumHeight 640 gives 1228800 / 1080 = 1137.
        return Screen.width *  instance.uiRoot.maximumHeight / Screen.height;
    }

    public static float GetScreenHeight()
    {
        return instance.uiRoot.maximumHeight;
    }

    public static Vector3 NGUIScreen2UnityScreen(Vector3 point)
    {
        // Shifts the point by half the screen size, using integer halves; for example, (0, 0) on a
        // 1280 by 720 screen becomes (640, 360). z is 0.
        return new Vector3(point.x + Screen.width / 2, point.y + Screen.height / 2);
    }

    #region "声音"
    public static void PlaySound(int index)
    {
        AudioClip clip = null;
        // Indexes 0 to 4 map to LockClose, LockOpen, Enter, MissionComplete and GetItem, in that
        // order; any other index leaves clip null.
        switch (index)
        {
            case 0: clip = instance.SoundLockClose; break;
            case 1: clip = instance.SoundLockOpen; break;
            case 2: clip = instance.SoundEnter; break;
            case 4: clip = instance.SoundGetItem; break;
            case 3: clip = instance.SoundMissionComplete; break;
        }
        instance.audio.PlayOneShot(clip);
    }
    #endregion

    public static void ShowBox(bool isShow)
    {
        // PanelBasic shows the box when a panel starts closing and hides it once the panel has
        // left.
        instance.panelTop.ShowBox(isShow);
    }

    #region "取得界面组件"
    public static void ShowMessageFly(string text)
    {
        MessageFly message = LoadMessage("Message_Fly", panelEffects.gameObject) as MessageFly;
        message.Init(text);
    }

    public static void GoModeGeneral()
    {
        GetInstance().ShowPanel("Panel_Map");
    }

    public static void GoModeEndless()
    {
        // Sets the GameConst map type and level 0, then sends players with no name to
        // Popup_Register and all others to Panel_Rank.
        GameConst.mapType = MapType.General;
        GameConst.levelID = 0;
        if (SystemManager.GetPlayerData().name == null)
        {
            GetInstance().ShowPopup("Popup_Register");
        }
        else
        {
            GetInstance().ShowPanel("Panel_Rank");
        }
    }

    public static void GoModePK()
    {
        GetInstance().ShowPanel("Panel_PK_Mode");
    }

    public static void GoModeOther()
    {
        GameConst.mapType = MapType.General;
        // Uses fixed level 32 on the general map type before opening Panel_Ready.
        GameConst.levelID = 32;
        GetInstance().ShowPanel("Panel_Ready");
    }

    public static UISprite GetModeGeneral()
    {
        return instance.panelMain.GetModeGeneral();
    }

    public static UISprite GetMapIcon0()
    {
        return instance.panelMap.GetSpriteIcon0();
    }

    public static UISprite GetMapIcon1()
    {
        return instance.panelMap.GetSpriteIcon1();
    }

    public static UISprite GetPlayButton()
    {
        return instance.panelReady.GetPlayButton();
    }

    public static UISprite GetMenuUpgradeLevel()
    {
        return instance.panelMain.GetSpriteUpgradeLevel();
    }

    public static UISprite GetUpgradeItem()
    {
        return instance.panelUpgradeLevel.GetUpgradeItem();
    }

    public static UISprite GetExpCard()
    {
        return instance.panelExpCards.GetExpCard();
    }

    public static UISprite GetButtonAccept()
    {
        return instance.panelExpCards.GetButtonAccept();
    }

    public static UISprite GetButtonUpgradeLevel()
    {
        return instance.panelUpgradeLevel.GetButtonUpgrade();
    }

    public static UISprite GetButtonBack()
    {
        return instance.panelTop.GetButtonBack();
    }

    public static void EnableButtonBackBinding()
    {
        // Turns the back button's UIKeyBinding on; the Disable variant below turns it off.
        instance.panelTop.GetButtonBack().GetComponent<UIKeyBinding>().enabled = true;
    }

    public static void DisableButtonBackBinding()
    {
        instance.panelTop.GetButtonBack().GetComponent<UIKeyBinding>().enabled = false;
    }
    #endregion
}
