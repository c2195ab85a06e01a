/*
 * Builds a level scene. Awake creates the map prefab chosen from the guide step and
 * GameConst.levelID, then the tank or player manager, then the game UI. Start runs the guide step
 * when one is due and reports a level start for every level except the endless one.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour
{
    void Awake()
    {
        LoadResources();
    }

    void Start()
    {
        if (GuideManager.IsCurrentGuideStep(GuideManager.START_FIGHT) || GuideManager.IsCurrentGuideStep(GuideManager.SNIPER_LEVEL_START))
        {
            GuideManager.Guide();
        }

        //无尽场景名为0
        if (GameConst.levelID != 0)
        {
            UmengManager.StartLevel();
        }
    }

    private void LoadResources()
    {
        string path;
        // The guide check comes first, so during the talk step the guide scene loads whatever
        // levelID is set.
        if (SystemManager.GetPlayerData().guideStep == GuideManager.TALK_START)
        {
            path = "Scenes/Guide";
        }
        else if (GameConst.levelID == 0)
        {
            path = "Scenes/Endless";
        }
        else if (GameConst.levelID == 31)
        {
            path = "Scenes/Pk";
        }
        else if (GameConst.levelID == 32)
        {
            path = "Scenes/Test";
        }
        else
        {
            if (GameConst.mapType == MapType.General)
            {
                path = "Scenes/MapData" + GameConst.levelID;
            }
            else
            {
                // Mission maps add a suffix to the level number, e.g. level 7 loads
                // Scenes/MapData7(mission).
                path = "Scenes/MapData" + GameConst.levelID + "(mission)";
            }
        }
        GameTools.Create(path, gameObject);


        if (GameConst.levelID == 32)
        {
            GameTools.Create("Player/TankManager", null);
        }
        else
        {
            GameTools.Create("Player/PlayerManager", null);
        }
        GameTools.Create("UI/GameUIManager", null);
    }

    public static void ShowEndCamera(Vector3 start, Vector3 end, int enemyType)
    {
        GameObject camera = GameTools.Create("Player/EndCamera", null);
        camera.GetComponent<EndCamera>().Show(start, end, enemyType);
    }
}
