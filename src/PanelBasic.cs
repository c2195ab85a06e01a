/*
 * Base for UI panels that wrap showing and hiding their GameObject in NGUI tweens. Awake binds the
 * enter and leave tweens and calls the subclass's DoInit. Refresh shows the panel and plays the
 * enter tween; Close plays the leave tween, or the enter tween backwards, and then hands off to
 * the next panel. The shared isEnter flag tells OnEnterComplete which of the two transitions just
 * finished.
 */
using UnityEngine;
using System.Collections;

public abstract class PanelBasic : MonoBehaviour
{
    #region "连接符"
    public const string LINK = "_";
    #endregion

    #region "装备"
    public const string EQUIPMENT_TITLE = "Equipment" + LINK;
    #endregion

    #region "多重"
    public const string PART_TITLE = "Part" + LINK;
    #endregion

    public bool tweenReverseForLeave;

    private UIPlayTween tweenGroupEnter;
    private UIPlayTween tweenGroupLeave;

    private PanelBasic mNextPanel;

    private bool isEnter;

    #region "处理动画播放"
    public void Awake()
    {
        UIPlayTween[] tweenArray = GetComponents<UIPlayTween>();
        for (int i = 0; i < tweenArray.Length; i++)
        {
            // Tween group 1 drives entering and group 2 drives leaving; if several components
            // share a group, the last one found wins.
            if (tweenArray[i].tweenGroup == 1)
            {
                tweenGroupEnter = tweenArray[i];
            }
            else if (tweenArray[i].tweenGroup == 2)
            {
                tweenGroupLeave = tweenArray[i];
            }
        }

        if (tweenGroupEnter != null)
        {
            EventDelegate.Add(tweenGroupEnter.onFinished, OnEnterComplete); 
        }
        if (tweenGroupLeave != null)
        {
            EventDelegate.Add(tweenGroupLeave.onFinished, OnLeaveComplete);
        }

        DoInit();
    }
    public abstract void DoInit();

    /// <summary>
    /// 重复调用
    /// </summary>
    public virtual void DoShow()
    { }

    /// <summary>
    /// 后退
    /// </summary>
    public virtual void Back()
    { }

    /// <summary>
    /// 刷新界面
    /// </summary>
    public void Refresh()
    {
        // isEnter must be set before the tween plays, so that OnEnterComplete treats the forward
        // finish as an entry and not as a leave.
        isEnter = true;
        gameObject.SetActive(true);
        UIManager.GetInstance().ChangeBG();
        DoShow();
        if (tweenGroupEnter != null)
        {
            if (!tweenReverseForLeave)
            {
                tweenGroupEnter.resetOnPlay = true;
            }
            tweenGroupEnter.Play(true);
        }
        else
        {
            OnEnterComplete();
        }   
    }
               
    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <param name="nextPanel">下一个界面</param>
    public void Close(PanelBasic nextPanel = null)
    {
        // The box stays shown through the leave transition and is hidden again in LeaveComplete.
        UIManager.ShowBox(true);
        isEnter = false;
        mNextPanel = nextPanel;
        if (tweenGroupLeave != null)
        {
            tweenGroupLeave.Play(true);
        }
        else
        {
            if (tweenReverseForLeave)
            {
                Debug.Log("Close " + gameObject.name);
                // Played backwards, the enter tween fires OnEnterComplete when it finishes;
                // isEnter is false by then, so that call routes to OnLeaveComplete.
                tweenGroupEnter.Play(false);
            }
            else
            {
                OnLeaveComplete();
            }
        }
    }

    public void OnEnterComplete()
    {
        if (isEnter)
        {
            gameObject.GetComponent<UIPanel>().SetDirty();
        }
        else
        {
            OnLeaveComplete();
        }
    }

    public void OnLeaveComplete()
    { 
        StartCoroutine(DoLeave());
    }

    public IEnumerator DoLeave()
    {
        // Waits 0.1 seconds, then hides this panel and refreshes the next one, so the next panel's
        // Refresh runs after this panel is inactive.
        yield return new WaitForSeconds(0.1f);
        LeaveComplete();
    }

    private void LeaveComplete()
    {
        UIManager.ShowBox(false);
        gameObject.SetActive(false);

        if (mNextPanel != null)
        {
            mNextPanel.Refresh();
        }
    }

    public void OnShowEffect()
    {
    }

    public void OnCloseEffect()
    {
    }

    public void PlayParticle()
    {
    }

    public void StopParticle()
    {
    }
    #endregion
}
