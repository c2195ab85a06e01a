/*
 * Drives one level button on the map screen, drawing its number, icon, stars, boss marker and lock
 * from a Map and its ItemMapArea, and plays an unlock animation the first time the map is seen
 * open. DoInit finds the child widgets and subscribes Show to SystemManager.onUpdateMap, so the
 * button redraws whenever map data changes. Init(map, area, ...) has to run before that event
 * fires, because Show reads map and area. A tap goes through OnButtonSelect for the general mode
 * or through the attached ItemMissionMap for a special mode, and both set GameConst.mapType before
 * calling onSelect.
 */
using UnityEngine;

public class ItemMap : ItemBasic 
{
    public delegate void OnSelect(Map map,ItemMap item);
    public delegate void OnUnlock(Map map, ItemMap item);

    private const int STAR_COUNT = 3;

    public bool isBoss;
    public bool isCurrentSelected;

    UILabel labelNumber;
    UISprite spriteIcon;
    UISprite spriteBox;
    GameObject spriteBoss;
    UISprite[] spritesStar;
    UIButton buttonSelect;

    Animator animatorEffectLock;

    ItemMissionMap missionMap;

    /// <summary>
    /// True once this button has handled the map being open; Show compares it with map.isOpen so
    /// the unlock animation runs only on a change from closed to open.
    /// </summary>
    bool markOpen;

    Map map;
    ItemMapArea area;

    OnSelect onSelect;
    OnUnlock onUnlock;


    public override void DoInit()
    {
        labelNumber = GameTools.GetComponent<UILabel>(gameObject, "Label_Number");
        spriteIcon = GameTools.GetComponent<UISprite>(gameObject, "Sprites/Sprite_Icon");
        spriteBox = GameTools.GetComponent<UISprite>(gameObject, "Sprites/Sprite_Box");
        spriteBoss = GameTools.GetGameObject(gameObject, "Sprites/Sprite_Boss");
        spritesStar = new UISprite[STAR_COUNT];
        for (int i = 0; i < spritesStar.Length; i++)
        {
            spritesStar[i] = GameTools.GetComponent<UISprite>(
                gameObject, "Sprites/Stars/Sprite_Star" + i);
        }

        missionMap = GameTools.GetComponent<ItemMissionMap>(gameObject, "Item_MissionMap");

        // The lock effect's MapIconOpen gets OnMapOpen as its callback.
        animatorEffectLock = transform.FindChild("Effect21_Lock").GetComponent<Animator>();
        animatorEffectLock.GetComponent<MapIconOpen>().Init(OnMapOpen);

        EventDelegate.Add(GetComponent<UIButton>().onClick, OnButtonSelect);
        // Paired with the removal in OnDestroy so a destroyed button does not stay on the event.
        SystemManager.GetInstance().onUpdateMap += Show;

    }

    void OnDestroy()
    {
        SystemManager.GetInstance().onUpdateMap -= Show;
    }

    public void Init(Map map,ItemMapArea area,OnSelect onSelect,OnUnlock onUnlock)
    {
        this.map = map;
        this.area = area;
        this.onSelect = onSelect;
        this.onUnlock = onUnlock;

        Init();
        Show();
    }

    void Init()
    {
        // Starting from the current state means a map already open at Init never plays the unlock
        // animation.
        markOpen = map.isOpen;

        animatorEffectLock.gameObject.SetActive(!map.isOpen || !area.IsUnlock());

        // Row 1 of GameConst.mapData holds each map's special mode as a number string; row 0 holds
        // the label text that Show reads.
        missionMap.Init(map, (MapType)GameTools.String2Int(GameConst.mapData[1, map.index]),
            OnSelectSpecialMap);
    }

    void Show()
    {
        if (labelNumber != null)
            labelNumber.text = GameConst.mapData[0, map.index];

        spriteIcon.spriteName = "Map_Icon" + map.iconIndex;
		spriteIcon.color = map.isOpen && area.IsUnlock() ? Color.white : Color.gray;

        spriteBoss.SetActive(isBoss);

        spriteBox.gameObject.SetActive(!map.isOpen || !area.IsUnlock());


        // The selected map's colour wins, then the boss colours, then the normal ones; the boss
        // and normal colours each have a brighter shade when open and a darker one when closed.
        if (isCurrentSelected)
            labelNumber.color = new Color(241f / 255f, 85f / 255f, 8f / 255f);
        else if (isBoss)
            labelNumber.color = map.isOpen ? new Color(255f / 255f, 213f / 255f, 52f / 255f) : new Color(186f / 255f, 153f / 255f, 27f / 255f);
        else
            labelNumber.color = map.isOpen ? new Color(230f / 255f, 230f / 255f, 230f / 255f) : new Color(153f / 255f, 153f / 255f, 153f / 255f);
        
        for (int i = 0; i < spritesStar.Length;i++ )
        {
            // With map.starCount of 2, stars 0 and 1 show Map_Star_Open and star 2 shows
            // Map_Star_Close.
            spritesStar[i].spriteName = i < map.starCount ? "Map_Star_Open" : "Map_Star_Close";
        }

        // markOpen is set at once so later onUpdateMap calls do not queue the animation again;
        // ShowBox(true) here is matched by ShowBox(false) at the end of OpenAnimation.
        if(map.isOpen && !markOpen && area.IsUnlock())
        {
            markOpen = true;
            UIManager.ShowBox(true);
            // The first map to open in an area not yet marked open opens the area too:
            // OpenAnimationWithArea centres on the area after 0.1 s, then the area lock opens 1.0
            // s later and this map's lock 1.5 s later.
            if (!area.markOpen)
            {
                area.markOpen = true;
                // Invoke finds methods by their name string, so renaming OpenAnimationWithArea or
                // OpenAnimation breaks these calls without a compile error.
                Invoke("OpenAnimationWithArea", 0.1f);
            }
            else
                Invoke("OpenAnimation", 1.0f);
        }
        
    }

    public void OnEnable()
    {
        // A re-enabled button whose map was already open and handled hides the lock effect again.
        if (map != null && map.isOpen && markOpen)
        {
            animatorEffectLock.gameObject.SetActive(false);
        }
    }


    void OpenAnimationWithArea()
    {
        UIManager.GetInstance().AreaCenterOn(area.gameObject);


        area.Invoke("OpenAnimation", 1.0f);
        Invoke("OpenAnimation", 1.5f);
    }

    void OpenAnimation()
    {
        animatorEffectLock.SetTrigger("Open");
        UIManager.PlaySound(1);

        if (onUnlock != null)
            onUnlock(map, this);

        UIManager.ShowBox(false);
    }

    public void UnSetMapIconArrowParent()
    {
        isCurrentSelected = false;
        // Restores the unselected colour; unlike Show, the open shade here also needs the area to
        // be unlocked.
        if (isBoss)
            labelNumber.color =  map.isOpen && area.IsUnlock() ? new Color(255f / 255f, 213f / 255f, 52f / 255f) : new Color(186f / 255f, 153f / 255f, 27f / 255f);
        else
            labelNumber.color = map.isOpen && area.IsUnlock() ? new Color(230f / 255f, 230f / 255f, 230f / 255f) : new Color(153f / 255f, 153f / 255f, 153f / 255f);
    }

    public void SetMapIconArrowParent()
    {
        isCurrentSelected = true;
        // Only the general mode highlights the label; in a special mode the arrow goes to the
        // ItemMissionMap child instead.
        if (GameConst.mapType == MapType.General)
            labelNumber.color = new Color(241f / 255f, 85f / 255f, 8f / 255f);
        UIManager.GetInstance().SetMapIconArrowParent(
                GameConst.mapType != MapType.General ? missionMap.gameObject : gameObject);
        UIManager.GetInstance().AreaCenterOn(area.gameObject);
    }

    void OnButtonSelect()
    {
        // A locked map, or one in a locked area, only plays the lock-shake trigger and sound.
        if (!map.isOpen || !area.IsUnlock())
        {
            OnButtonLock();
            return;
        }

        GameConst.mapType = MapType.General;
        if (onSelect != null)
            onSelect(map, this);
    }

    void OnSelectSpecialMap(MapType type)
    {
        // Reached from the ItemMissionMap tap, so the chosen special mode is stored before the
        // shared onSelect runs.
        GameConst.mapType = type;
        if (onSelect != null)
            onSelect(map, this);
    }

    void OnButtonLock()
    {
        animatorEffectLock.SetTrigger("Close");
        UIManager.PlaySound(0);
    }

    void OnMapOpen()
    {
        // Syncs markOpen with the current open state and hides the lock effect.
        markOpen = map.isOpen && area.IsUnlock();
        animatorEffectLock.gameObject.SetActive(false);
    }

}
