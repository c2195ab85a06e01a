/*
 * Lists one item per player mission in a scrollable grid and rebinds those items whenever
 * MissionManager raises its update event. The grid's starting position and clip offset are
 * recorded once. Every reposition restores them, and the grid lays out its children again 0.1
 * seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelMission : PanelBasic
{
    private UIButton buttonAny;
    private UIGrid grid;
    private UIScrollView itemsScrollView;
    private Transform centerOnObject;

    private List<ItemMission> items = new List<ItemMission>();
    private Vector3 gridMarkPos;
    private Vector2 panelMarkPos;
    private bool needResetPosition;

    public override void DoInit()
    {
        grid = GameTools.GetComponent<UIGrid>(gameObject, "Main/Items");
        itemsScrollView = GameTools.GetComponent<UIScrollView>(gameObject, "Main/Items");
        gridMarkPos = grid.transform.localPosition;
        panelMarkPos = grid.GetComponent<UIPanel>().clipOffset;
        // Items are created only here, so later updates rebind the first items.Count missions and
        // never add rows.
        CreateItems();
        UpdateItems();
        // The handler stays registered for the panel's lifetime.
        MissionManager.onUpdateMission += new MissionManager.OnUpdateMission(UpdateItems);
    }

    void OnDestroy()
    {
        // Removing a new delegate for the same method and target detaches the handler added in
        // DoInit.
        MissionManager.onUpdateMission -= new MissionManager.OnUpdateMission(UpdateItems);
    }

    public void LateUpdate()
    {
        // CreateItems sets this flag so the scroll view is reset once, on the first LateUpdate
        // after the items exist.
        if (needResetPosition)
        {
            needResetPosition = false;
            itemsScrollView.ResetPosition();
            itemsScrollView.Scroll(0);
        }
    }

    public override void DoShow()
    {
        Reposition();
    }

    public override void Back()
    {
        UIManager.GetInstance().ShowMainPanel();
    }

    private void CreateItems()
    {
        List<Mission> data = SystemManager.GetPlayerData().missions;
        Debug.Log("Mission count: " + data.Count);
        for (int i = 0; i < data.Count; i++)
        {
            ItemMission item = (ItemMission)UIManager.GetInstance().LoadItem("Item_Mission", grid.gameObject);
            items.Add(item);
        }
        needResetPosition = true;
    }

    private void UpdateItems()
    {
        List<Mission> data = SystemManager.GetPlayerData().missions;
        for (int i = 0; i < items.Count; i++)
        {
            items[i].Init(data[i], OnButtonAny);
        }

        Reposition();
    }

    private void Reposition()
    {
        // Restoring the recorded position and clip offset undoes any scrolling before the grid is
        // laid out again.
        grid.transform.localPosition = gridMarkPos;
        grid.GetComponent<UIPanel>().clipOffset = panelMarkPos;
        Invoke("Reposition_Invoke", 0.1f);
    }

    private void Reposition_Invoke()
    {
        grid.Reposition();
    }

    private void OnButtonAny()
    {

    }
}
