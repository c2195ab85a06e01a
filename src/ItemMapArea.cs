/*
 * Shows the lock over one map area, with a stars-so-far label, until the player's total stars
 * reach GameConst.mapUnlockStarCount for its index. Show is subscribed to
 * SystemManager.onUpdateMap in DoInit and removed in OnDestroy. ItemMap sets markOpen and calls
 * OpenAnimation by name when the first map in the area opens.
 */
using UnityEngine;


public class ItemMapArea : ItemBasic {
    [HideInInspector]
    public	int 		index;
    public	bool		markOpen;

    UILabel labelStarCount;

    GameObject objLock;
    Animator animatorEffectLock;

public override void DoInit()
    {
        SystemManager.GetInstance().onUpdateMap += Show;

        objLock = transform.FindChild("Lock").gameObject;
        labelStarCount = GameTools.GetComponent<UILabel>(gameObject, "Lock/Label_Count");

        GameTools.SetButton(gameObject, "Lock/Button_Lock", OnButtonLock);
        animatorEffectLock = transform.FindChild("Lock/Lock/Effect21_Lock").GetComponent<Animator>();
    }

    void OnDestroy()
    {
        SystemManager.GetInstance().onUpdateMap -= Show;
    }

public void Init(int index)
{
    this.index = index;
    // An area already unlocked at Init is marked open, so it shows no lock and no unlock
    // animation.
    markOpen = IsUnlock();

    Show();
}

void Show()
{
    // While markOpen is false the lock stays up even with enough stars; OpenAnimation and then
    // HideLock remove it.
    if (markOpen)
    {
        objLock.SetActive(false);
    }
    else
    {
        objLock.SetActive(true);
        int starCount = SystemManager.GetMapsStarCount();
        int maxStarCount = GameConst.mapUnlockStarCount[index];

        // For example, 12 stars against a threshold of 20 shows 12/20.
        labelStarCount.text = starCount + "/" + maxStarCount;
    }
}

    public void OnEnable()
    {
        if (IsUnlock() && markOpen)
        {
            objLock.SetActive(false);
        }
    }

    void OpenAnimation()
    {
        animatorEffectLock.SetTrigger("Open");
        UIManager.PlaySound(1);

        // The lock object is hidden 0.5 s after the Open trigger so the effect can play first;
        // Invoke needs the name HideLock to stay unchanged.
        Invoke("HideLock", 0.5f);
    }

    void HideLock()
    {
        objLock.SetActive(false);
    }

    void OnButtonLock()
    {
        animatorEffectLock.SetTrigger("Close");
        UIManager.PlaySound(0);
    }

    public bool IsUnlock()
    {
        return SystemManager.GetMapsStarCount() >= GameConst.mapUnlockStarCount[index];
    }

}
