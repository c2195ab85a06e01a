/*
 * Drives the tutorial overlay: a talk box, a finger pointer with four surrounding sprites, a top
 * box, a gift page and a bottom background, each toggled on its own. Awake caches these by child
 * path. ShowTalk and ShowPoint restart their TweenAlpha fades, and Hide switches everything off
 * except the background and destroys the finger. Tapping the talk area or the gift button only
 * calls GuideManager.StepDone, so GuideManager decides what the next step shows.
 */
using UnityEngine;

/// <summary>
/// 新手引导面板
/// </summary>
public class PanelGuide : MonoBehaviour
{
    const string TALK_PARENT = "Talk";//对话父节点
    const string TALK_TEXT = "Label_Text";//对话文字
    const int POINT_MAX = 4;//手指个数
    const string POINT_PARENT = "Point";//手指父节点
    /// <summary>
    /// Also serves as the prefix for the four sprites Point/Sprite_Bg0 to Point/Sprite_Bg3. The
    /// object at this path is switched by whether the hint text is empty.
    /// </summary>
    const string POINT_BG = "Point/Sprite_Bg";//手指四周背景数组
    const string POINT_TEXT = "Label_Text";//手指文字提示
    const string BOX = "Box";//固定置顶box
    const string GIFT = "Gift";//礼包
    const string BG = "BG";//最底背景(遮挡下方元素)
    const string TALK_BOX = "Talk/Sprite_Box";//对话框
    const string POINT_BOX = "Point/Sprite_Box";//手指提示框

    GameObject talkParent;
    UILabel labelText;
    GameObject pointParent;
    GameObject pointBG;
    /// <summary>
    /// One sprite per side of the target, positioned in ShowPoint.
    /// </summary>
    UISprite[] pointsBg = new UISprite[POINT_MAX];
    ItemFinger itemFinger;
    UILabel labelPoint;
    GameObject boxParent;
    GameObject giftParent;
    GameObject BGParent;
    TweenAlpha tweenTalk;
    TweenAlpha tweenPoint;

    private void Awake()
    {
        //对话
        talkParent = transform.FindChild(TALK_PARENT).gameObject;
        labelText = GameTools.GetComponent<UILabel>(talkParent, TALK_TEXT);
        // The talk parent itself is the button, so a tap anywhere on it advances the guide.
        GameTools.SetButton(gameObject, TALK_PARENT, OnTouch);
        //手指
        pointParent = transform.FindChild(POINT_PARENT).gameObject;
        pointBG = transform.FindChild(POINT_BG).gameObject;
        for (int i = 0; i < POINT_MAX; i++)
        {
            pointsBg[i] = GameTools.GetComponent<UISprite>(gameObject, POINT_BG + i);
        }
        labelPoint = GameTools.GetComponent<UILabel>(pointParent, POINT_TEXT);
        //置顶box
        boxParent = transform.FindChild(BOX).gameObject;
        //底部背景
        BGParent = transform.FindChild(BG).gameObject;

        tweenTalk = GameTools.GetComponent<TweenAlpha>(gameObject, TALK_BOX);
        tweenPoint = GameTools.GetComponent<TweenAlpha>(gameObject, POINT_BOX);
        //礼物
        giftParent = transform.FindChild(GIFT).gameObject;
        GameTools.SetButton(gameObject, "Gift/Button_Any", OnTouch);
    }

    /// <summary>
    /// 显示对话
    /// </summary>
    /// <param name="text"></param>
    public void ShowTalk(string text)
    {
        talkParent.SetActive(true);
        tweenTalk.gameObject.SetActive(true);
        // The tween is reset before playing so the fade restarts from the beginning on every call,
        // even while it is still running.
        tweenTalk.ResetToBeginning();
        tweenTalk.PlayForward();
        labelText.text = text;
    }

    /// <summary>
    /// 显示手指
    /// </summary>
    /// <param name="target"></param>
    /// <param name="text"></param>
    public void ShowPoint(UISprite target, string text, FingerType type)
    {
        pointParent.SetActive(true);
        labelPoint.text = text;
        // The hint background appears only when there is hint text.
        pointBG.SetActive(text != string.Empty);
        Vector3 targetPos = target.transform.localPosition;
        // Half sizes, so the offsets below are measured from the target's centre to its edges.
        float width = target.width / 2;
        float height = target.height / 2;
        Debug.Log("LocalPosition: " + targetPos + "  Width: " + width + "  Height: " + height);
        // Each sprite sits at a different corner, pushed 0.5 outward on one axis. For a target at
        // (100,50) sized 40x20, the sprites go to (120.5,60), (120,39.5), (79.5,40) and (80,60.5).
        pointsBg[0].transform.localPosition = targetPos + new Vector3(width + 0.5f, height, 0f);
        pointsBg[1].transform.localPosition = targetPos + new Vector3(width, -height - 0.5f, 0f);
        pointsBg[2].transform.localPosition = targetPos + new Vector3(-width - 0.5f, -height, 0f);
        pointsBg[3].transform.localPosition = targetPos + new Vector3(-width, height + 0.5f, 0f);

        for (int i = 0; i < pointsBg.Length; i++)
        {
            // Position fingers get a dark shade at alpha 180/255. Other types keep the sprites at
            // alpha 1/255, which is nearly invisible.
            pointsBg[i].color = type == FingerType.Position ? new Color(0f, 0f, 0f, 180f / 255) : new Color(0f, 0f, 0f, 1f / 255);
        }

        // An existing finger is reused whatever type is asked for; only Hide clears it, and the
        // next call then loads one matching its type.
        if (itemFinger == null)
        {
            switch (type)
            {
                case FingerType.Position:
                    itemFinger = (ItemFinger)UIManager.GetInstance().LoadItem("Item_Finger(Position)", pointParent);
                    break;
                case FingerType.Scale:
                    itemFinger = (ItemFinger)UIManager.GetInstance().LoadItem("Item_Finger(Scale)", pointParent);
                    break;
            }
        }
        // Stays null if the type is neither Position nor Scale, so nothing is positioned.
        if (itemFinger != null)
        {
            itemFinger.transform.localPosition = targetPos;
        }
        // The point box fades in only for non-Position types; for Position it is hidden.
        if (type != FingerType.Position)
        {
            tweenPoint.gameObject.SetActive(true);
            tweenPoint.ResetToBeginning();
            tweenPoint.PlayForward();
        }
        else
        {
            tweenPoint.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 显示固定box
    /// </summary>
    public void ShowBox()
    {
        boxParent.SetActive(true);
    }

    /// <summary>
    /// 隐藏固定box
    /// </summary>
    public void HideBox()
    {
        boxParent.SetActive(false);
    }

    /// <summary>
    /// 显示底部背景
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowBG(bool isShow)
    {
        BGParent.SetActive(isShow);
    }

    /// <summary>
    /// 显示通关礼物
    /// </summary>
    public void ShowGift()
    {
        giftParent.SetActive(true);
    }
    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide()
    {
        // The bottom background is left as it is; ShowBG(false) turns it off.
        talkParent.SetActive(false);
        pointParent.SetActive(false);
        boxParent.SetActive(false);
        giftParent.SetActive(false);
        // Cleared at once, so a ShowPoint in the same frame (the sniper met by the aim that ends
        // step 38) loads a new finger instead of keeping the one being destroyed.
        if (itemFinger != null)
        {
            Destroy(itemFinger.gameObject);
            itemFinger = null;
        }
    }

    /// <summary>
    /// 点击屏幕任意位置
    /// </summary>
    private void OnTouch()
    {
        // Both tap targets report a finished step to GuideManager.
        GuideManager.StepDone();
    }
}
