using UnityEngine;

/// <summary>
/// Base of every Item_* prefab. Awake runs DoInit, so callers can Init an item right after
/// loading it, as PanelBasic does for panels.
/// </summary>
public abstract class ItemBasic : MonoBehaviour
{
    public const string EQUIPMENT_TITLE = PanelBasic.EQUIPMENT_TITLE;

    void Awake()
    {
        DoInit();
    }

    /// <summary>
    /// Finds the item's children; items without any (ItemFinger) keep the empty default.
    /// </summary>
    public virtual void DoInit()
    { }

    public virtual void DoShow()
    { }
}
