/*
 * Fills one row of the mission list from a Mission with its title, step text, progress, reward
 * icons and either a Go or a Get button. Init hides a row whose step has reached finishStep and
 * otherwise calls Show. Go closes the panel through onClosePanel and hands the mission to
 * MissionManager.Go, and Get claims it through MissionManager.Finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemMission : ItemBasic
{
    public delegate void OnClosePanel();

    UILabel labelTitle;
    UILabel labelInfo;
    UILabel labelCount;
    UIButton buttonGo, buttonGet;
    UISprite spriteBG;
    UIGrid grid;

    Mission mission;
    OnClosePanel onClosePanel;

    List<ItemMissionIcon> items = new List<ItemMissionIcon>();

    public override void DoInit()
    {
        labelTitle = GameTools.GetComponent<UILabel>(gameObject, "Label_Title");
        labelInfo = GameTools.GetComponent<UILabel>(gameObject, "Label_Info");
        labelCount = GameTools.GetComponent<UILabel>(gameObject, "Label_Count");
        buttonGo = GameTools.GetComponent<UIButton>(gameObject, "Button_Go");
        buttonGet = GameTools.GetComponent<UIButton>(gameObject, "Button_Get");
        grid = GameTools.GetComponent<UIGrid>(gameObject, "Items");
        spriteBG = GameTools.GetComponent<UISprite>(gameObject, "Sprite_BG");

        EventDelegate.Add(buttonGo.onClick, OnButtonGo);
        EventDelegate.Add(buttonGet.onClick, OnButtonGet);
    }

    public void Init(Mission mission,OnClosePanel ocp)
    {
        this.mission = mission;
        this.onClosePanel = ocp;

        // Types below 10 get a leading zero, so 7 becomes 07 and names compare as strings in
        // numeric order.
        gameObject.name = mission.type < 10 ? "0" + mission.type : mission.type.ToString();

        if(mission.step >= mission.finishStep)
        {
            gameObject.SetActive(false);
            return;
        }
        Show();
    }

    void Show()
    {
        
        // A finished mission's name gets an underscore prefix, which moves it in a name sort.
        if(mission.isFinish)
            gameObject.name = "_" + gameObject.name;

        labelTitle.text = MissionManager.GetTitle(mission);
        labelInfo.text = GameConst.missionInfo[mission.type][mission.step];

        // The shown count is capped at the target, so 12 done of 10 reads (10/10).
        int count = mission.count;
        int finishCount = MissionManager.GetTargetCount(mission);
        if (count > finishCount)
            count = finishCount;
        labelCount.text = "(" + count + "/" + finishCount + ")";

        // Turns green once progress reaches the target.
        if(mission.count >= MissionManager.GetTargetCount(mission))
            labelCount.color = Color.green;
        else
            labelCount.color = Color.white;

        spriteBG.gameObject.SetActive(mission.isFinish);

        buttonGo.gameObject.SetActive(!mission.isFinish);
        buttonGet.gameObject.SetActive(mission.isFinish);

        // Icons are built only once and then refreshed in place by UpdateIcons.
        if(items.Count <= 0)
            CreateIcons();
        UpdateIcons();
    }

    void CreateIcons()
    {
        // missionReward lists type and count pairs, so a six-entry array makes three icons.
        for (int i = 0; i < GameConst.missionReward[mission.type].Length;i+=2 )
        {
            ItemMissionIcon item = (ItemMissionIcon)UIManager.GetInstance().LoadItem("Item_MissionIcon", grid.gameObject);
            items.Add(item);
        }
    }

    void UpdateIcons()
    {
        for (int i = 0; i < items.Count; i++)
        {
            // Entry i*2 is the reward type and entry i*2+1 is its count.
            int type = GameTools.String2Int(GameConst.missionReward[mission.type][i * 2]);
            int count = GameTools.String2Int(GameConst.missionReward[mission.type][i * 2 + 1]);
            items[i].Init(type, count);
        }
        // Reposition lays the grid out again after the icons change.
        grid.Reposition();
    }

    void OnButtonGo()
    {
        
        
        // The panel callback runs before MissionManager.Go.
        if(onClosePanel!=null)
            onClosePanel();

        MissionManager.Go(mission);
    }

    void OnButtonGet()
    {
        MissionManager.Finished(mission);
        UIManager.PlaySound(3);
    }

}
