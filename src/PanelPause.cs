/*
 * Drives the in-game pause overlay. Each time it is enabled, it loads the sound and sensitivity
 * settings from player data. It then fills either three level-condition labels or one single
 * label, depending on the map type and level ID. Sound changes are saved at once through the
 * toggle's change event, while the slider's sensitivity is saved only when the player continues or
 * exits.
 */
using UnityEngine;

public class PanelPause : MonoBehaviour
{
    private const string BUTTON_CONTINUE = "Button_Continue";
    private const string BUTTON_EXIT = "Button_Exit";
    private const string BUTTON_HELP = "Button_Help";
    private UIToggle toggleSound;
    private UISlider sliderSensitivity;

    private UILabel labelCondition;
    /// <summary>
    /// One label per pass-level condition, each with a star sprite among its children.
    /// </summary>
    private UILabel[] labelConditions = new UILabel[3];

    private void Awake()
    {
        toggleSound = GameTools.GetComponent<UIToggle>(gameObject, "Toggle_Sound");
        sliderSensitivity = GameTools.GetComponent<UISlider>(gameObject, "Slider_Sensitivity");
        for (int i = 0; i < labelConditions.Length; i++)
        {
            labelConditions[i] = transform.FindChild("Conditions/Label_Condition" + i).GetComponent<UILabel>();
        }
        labelCondition = transform.FindChild("Conditions/Label_Condition").GetComponent<UILabel>();
        
        EventDelegate.Add(toggleSound.onChange, OnToggleSound);
        GameTools.SetButton(gameObject, BUTTON_CONTINUE, OnButtonContinue);
        GameTools.SetButton(gameObject, BUTTON_EXIT, OnButtonExit);
        GameTools.SetButton(gameObject, BUTTON_HELP, OnButtonHelp);
    }

    private void OnEnable()
    {
        toggleSound.value = SystemManager.GetPlayerData().soundValue;
        sliderSensitivity.value = SystemManager.GetPlayerData().sensitivity;

        // General maps with a nonzero level ID show the three conditions; every other case uses
        // the single label. Both arrays from StatisticsManager are expected to hold at least three
        // entries.
        if (GameConst.mapType == MapType.General && GameConst.levelID != 0)
        {
            bool[] result = StatisticsManager.GetPassLevelConditions(false);
            string[] conditionInfo = StatisticsManager.GetPassLevelConditionInfo();
            for (int i = 0; i < labelConditions.Length; i++)
            {
                labelConditions[i].gameObject.SetActive(true);
                labelConditions[i].text = conditionInfo[i];
                labelConditions[i].color = result[i] ? GameConst.COLOR_CONDITION_OK : GameConst.COLOR_CONDITION_FAIL;
                labelConditions[i].GetComponentInChildren<UISprite>().spriteName = result[i] ? "Star_Middle_Open" : "Star_Middle_Close";
            }
            labelCondition.gameObject.SetActive(false);
        }
        else
        {
            for (int i = 0; i < labelConditions.Length; i++)
            {
                labelConditions[i].gameObject.SetActive(false);
            }
            labelCondition.gameObject.SetActive(true);
            // The label is cleared first, so non-Sniper maps show it empty.
            labelCondition.text = string.Empty;
            if (GameConst.mapType == MapType.Sniper)
            {
                labelCondition.text = "消灭所有带骷髅的敌人，你只有1次攻击机会！";
            }
        }
    }

    private void OnToggleSound()
    {
        SystemManager.SetSoundValue(toggleSound.value);
    }

    private void OnSliderSensitivity()
    {
        SystemManager.SetSensitivity(sliderSensitivity.value);
    }

    private void OnButtonContinue()
    {
        GameUIManager.GetInstance().ShowPausePanel(false);
        OnSliderSensitivity();
    }

    private void OnButtonExit()
    {
        // Opens a confirmation dialog: DoExit runs on confirm, and the cancel button has no
        // callback.
        UIManager.ShowAsk("是否退出当前游戏", null, "确定", "取消", DoExit, null);
    }

    private void DoExit()
    {
        // The level is ended with false first. Then the UI and models are shown again, the pause
        // panel is closed and sensitivity is saved, and only then is the Main scene loaded.
        UmengManager.EndLevel(false);
        UIManager.ShowUI(true);
        ShowModelManager.ShowModels(true);

        GameUIManager.GetInstance().ShowPausePanel(false);
        OnSliderSensitivity();
        SystemManager.LoadScene("Main", true);
    }

    private void OnButtonHelp()
    {
        GameUIManager.ShowMessageHelp();
    }
}
