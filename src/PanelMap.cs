/*
 * Builds a paged chapter map: one scrollable area per chapter, each holding five map icons bound
 * to consecutive entries of the player's map list, plus a row of page dots. When the scroll
 * component centers an area, the chapter label and the matching dot are updated. Selecting or
 * unlocking an icon moves the single selection arrow to it through UpdateSelectedItem, which keeps
 * the current item in itemMap so the arrow can be taken off it first. After the panel is enabled,
 * the icon of the last played map is selected once, 0.1 seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelMap : PanelBasic
{
    /// <summary>
    /// Maps per chapter area; DoInit creates MAP_COUNT + 1 areas, so 6 areas cover maps 0 to 29.
    /// </summary>
    private const int MAP_COUNT = 5;
    /// <summary>
    /// Horizontal spacing between page dots, in local units.
    /// </summary>
    private const int POINT_WIDTH = 50;
    private GameObject itemsParent;
    private GameObject itemsPoint;
    private GameObject mapArea;
    private UISprite effect;
    private UILabel labelNumber;

    private UISprite spriteIcon0;
    private UISprite spriteIcon1;

    private UICenterOnChild center;
    private ItemMap itemMap;
    /// <summary>
    /// Icon whose map matches the saved last map ID; CenterOn_Invoke consumes it and then clears
    /// it.
    /// </summary>
    private ItemMap lastItemMap;
    private ItemMapArea itemMapArea;
    private List<UISprite> points = new List<UISprite>();

    public override void DoInit()
    {
        itemsParent = transform.FindChild("Items/Items").gameObject;
        itemsPoint = transform.FindChild("Points/Points").gameObject;
        labelNumber = GameTools.GetComponent<UILabel>(gameObject, "Title/Label_Index");
        effect = GameTools.GetComponent<UISprite>(gameObject, "Effect");
        center = GameTools.GetComponent<UICenterOnChild>(gameObject, "Items/Items");
        center.onCenter = OnCenterCallBack;

        GameObject o;
        Map map;
        ItemMapArea script;
        for (int i = 0; i < MAP_COUNT + 1; i++)
        {
            o = GameTools.Create("UI/Item_Map_Area", itemsParent);
            script = o.GetComponent<ItemMapArea>();
            script.Init(i);

            UISprite point = GameTools.Create("UI/Item_Map_Point", itemsPoint).GetComponent<UISprite>();
            point.transform.localPosition = Vector3.right * i * POINT_WIDTH;
            point.color = (i == 0) ? Color.white : Color.black;
            points.Add(point);
            for (int j = 0; j < MAP_COUNT; j++)
            {
                ItemMap itemMap = GameTools.GetComponent<ItemMap>(o, "Item_Map" + j);
                // The map index is the slot plus the area times MAP_COUNT, e.g. area 2, slot 3
                // reads maps[13].
                map = SystemManager.GetPlayerData().maps[j + i * MAP_COUNT];
                itemMap.Init(map, script, OnSelectIcon, OnUnlockMap);

                if (map.index == SystemManager.GetPlayerData().lastMapID)
                {
                    lastItemMap = itemMap;
                }
            }
        }
        // The dots sit at x = 0, 50, ..., 250, so shifting their parent left by half the last x
        // (125) centers the row.
        itemsPoint.transform.localPosition = new Vector3(-points[points.Count - 1].transform.localPosition.x / 2.0f, itemsPoint.transform.localPosition.y, 0);
    }

    public void OnEnable()
    {
        // After the first run, lastItemMap is null, so later enables select nothing.
        base.Invoke("CenterOn_Invoke", 0.1f);
    }

    public override void DoShow()
    {
        if (GameConst.isUpdateMap)
        {
            GameConst.isUpdateMap = false;
            SystemManager.UpdateMapData();
        }
    }

    private void CenterOn_Invoke()
    {
        if (lastItemMap != null)
        {
            UpdateSelectedItem(lastItemMap);
            lastItemMap = null;
        }
    }

    public override void Back()
    {
        UIManager.GetInstance().ShowMainPanel();
    }

    public void SetMapIconArrowParent(GameObject parent)
    {
        // Moves the shared effect sprite under the given icon and sizes it to that icon's sprite.
        // Turning it off and on again makes Unity rerun OnDisable and OnEnable on its components.
        GameTools.SetParent(effect.gameObject, parent);
        effect.width = parent.GetComponent<UISprite>().width;
        effect.height = parent.GetComponent<UISprite>().height;
        effect.gameObject.SetActive(false);
        effect.gameObject.SetActive(true);
    }

    public void CenterOn(GameObject target)
    {
        center.CenterOn(target.transform);
    }

    private void OnSelectIcon(Map map, ItemMap item)
    {
        UIManager.ShowBox(true);
        GameConst.currentMap = map;
        // Level IDs are one-based: map index 0 gives level 1.
        GameConst.levelID = map.index + 1;
        UpdateSelectedItem(item);
        // Panel_Ready opens 0.1 seconds later, and ShowPanelReady hides the box shown above at
        // that point.
        Invoke("ShowPanelReady", 0.1f);
        if (GuideManager.GetStep() == GuideManager.MAP_ICON0 || GuideManager.GetStep() == GuideManager.MAP_ICON1)
        {
            GuideManager.StepDone();
        }
    }

    private void OnUnlockMap(Map map, ItemMap item)
    {
        UpdateSelectedItem(item);
        SystemManager.GetInstance().SaveLastMapID(map.index);
    }

    private void UpdateSelectedItem(ItemMap item)
    {
        // This is null only before the first selection. After that, the old item gives up the
        // arrow before the new one takes it.
        if (itemMap != null)
        {
            itemMap.UnSetMapIconArrowParent();
        }
        itemMap = item;
        itemMap.SetMapIconArrowParent();
    }

    private void ShowPanelReady()
    {
        UIManager.ShowBox(false);
        UIManager.GetInstance().ShowPanel("Panel_Ready");
    }

    private void OnCenterCallBack(GameObject centeredObject)
    {
        itemMapArea = centeredObject.GetComponent<ItemMapArea>();
        // Chapter numbers are shown one-based: area index 0 displays as 1.
        labelNumber.text = "第" + (itemMapArea.index + 1) + "章";
        for (int i = 0; i < points.Count; i++)
        {
            points[i].color = (i == itemMapArea.index) ? Color.white : Color.black;
        }
    }

    public UISprite GetSpriteIcon0()
    {
        // Looked up lazily on the first request and cached.
        if (spriteIcon0 == null)
        {
            spriteIcon0 = GameTools.GetComponent<UISprite>(gameObject, "Item_Map0");
        }
        return spriteIcon0;
    }

    public UISprite GetSpriteIcon1()
    {
        if (spriteIcon1 == null)
        {
            spriteIcon1 = GameTools.GetComponent<UISprite>(gameObject, "Item_Map1");
        }
        return spriteIcon1;
    }
}
