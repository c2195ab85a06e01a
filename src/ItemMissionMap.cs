/*
 * Draws the special-mode button attached to an ItemMap, with its icon, box, title and sign sprites
 * and lock effect all driven by map.isSpecialMapOpen. ItemMap passes in the map, the mode read
 * from GameConst.mapData and its own OnSelectSpecialMap as the callback. Show is subscribed to
 * SystemManager.onUpdateMap, so the button redraws on map changes. A tap on an open button reports
 * missionType through onSelect.
 */
using UnityEngine;

public class ItemMissionMap : ItemBasic {
    public delegate void OnSelect(MapType type);


    UISprite spriteIcon;
    UISprite spriteBox;
    UISprite spriteTitle;
    UISprite spriteSign;

    UIButton buttonSelect;
    Animator animatorEffectLock;

    /// <summary>
    /// The last open state this button acted on; Show compares it with map.isSpecialMapOpen to
    /// start the open animation, and OnMapOpen updates it.
    /// </summary>
    bool markOpen;

    MapType missionType;

    Map map;

    OnSelect onSelect;

    public override void DoInit()
    {

        spriteIcon = GameTools.GetComponent<UISprite>(gameObject, "Sprites/Sprite_Icon");
        spriteBox = GameTools.GetComponent<UISprite>(gameObject, "Sprites/Sprite_Box");
        spriteTitle = GameTools.GetComponent<UISprite>(gameObject, "Sprites/Sprite_Title/Sprite_Title");
        spriteSign = GameTools.GetComponent<UISprite>(gameObject, "Sprites/Sprite_Sign");

        animatorEffectLock = transform.FindChild("Effect21_Lock").GetComponent<Animator>();
        animatorEffectLock.GetComponent<MapIconOpen>().Init(OnMapOpen);

        EventDelegate.Add(GetComponent<UIButton>().onClick, OnButtonSelect);
        SystemManager.GetInstance().onUpdateMap += Show;

    }

    void OnDestroy()
    {
        SystemManager.GetInstance().onUpdateMap -= Show;
    }

    public void Init(Map map, MapType specialType, OnSelect onSelect)
    {
        this.map = map;
        this.onSelect = onSelect;
        this.missionType = specialType;

        Init();
        Show();
    }

    void Init()
    {
        markOpen = map.isSpecialMapOpen;

        // A map whose mode is General has no special button, so the object is hidden.
        gameObject.SetActive(missionType != MapType.General);
        animatorEffectLock.gameObject.SetActive(!map.isSpecialMapOpen);
    }

    void Show()
    {

        spriteIcon.spriteName = "Map_Icon" + map.iconIndex;
        spriteIcon.color = map.isSpecialMapOpen ? Color.white : Color.gray;

        spriteBox.gameObject.SetActive(!map.isSpecialMapOpen);
        spriteTitle.spriteName = GetSpriteTitleName(missionType);
        spriteSign.spriteName = GetSpriteSignName(missionType);

        // A change in either direction schedules OpenAnimation, called by name, after 1 s.
        if(map.isSpecialMapOpen != markOpen)
        {
            Invoke("OpenAnimation", 1.0f);
        }
    }

    void OpenAnimation()
    {
        animatorEffectLock.SetTrigger("Open");
        UIManager.PlaySound(1);
    }

    void OnButtonSelect()
    {
        if (!map.isSpecialMapOpen)
        {
            OnButtonLock();
            return;
        }

        if (onSelect != null)
            onSelect(missionType);
    }

    void OnButtonLock()
    {
        animatorEffectLock.SetTrigger("Close");
        UIManager.PlaySound(0);
    }

    /// <summary>
    /// Callback given to MapIconOpen on the lock effect in DoInit.
    /// </summary>
    void OnMapOpen()
    {
        markOpen = map.isSpecialMapOpen;
        animatorEffectLock.gameObject.SetActive(false);
    }

    string GetSpriteTitleName(MapType specialType)
    {
        string r = string.Empty;
        // A mode not listed here, such as General, leaves the sprite name empty.
        switch (specialType)
        {
            case MapType.Try:
                r = "Title_Try";
            break;
            case MapType.Sniper:
            r = "Title_Sniper";
            break;
            case MapType.Target:
            r = "Title_Rewards";
            break;
            case MapType.Elite:
            r = "Title_Elite";
            break;
        }
        return r;
    }

    string GetSpriteSignName(MapType specialType)
    {
        string r = string.Empty;
        switch (specialType)
        {
            case MapType.Try:
                r = "Sign_Try";
                break;
            case MapType.Sniper:
                r = "Sign_Sniper";
                break;
            case MapType.Target:
                r = "Sign_Rewards";
                break;
            case MapType.Elite:
                r = "Sign_Elite";
                break;
        }
        return r;
    }

}
