using UnityEngine;

/// <summary>
/// Loads a level behind the loading panel: LoadLevel shows Panel_Loading (through UIManager) and
/// starts it; the panel loads GetLevelName() and calls HideLoading when done. The level then
/// replaces the menu, so the menu UI and the preview models are hidden until a level's exit shows
/// them again (PanelPause, GuideManager).
/// </summary>
public class LoadingManager : MonoBehaviour
{
    private static LoadingManager instance;

    private string levelName;
    private PanelLoading panelLoading;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
    }

    public static LoadingManager GetInstance()
    {
        return instance;
    }

    public void LoadLevel(string sceneName)
    {
        levelName = sceneName;
        panelLoading = UIManager.GetInstance().ShowPopup("Panel_Loading") as PanelLoading;
        panelLoading.LoadStart();
    }

    public string GetLevelName()
    {
        return levelName;
    }

    public void HideLoading()
    {
        panelLoading.gameObject.SetActive(false);
        UIManager.ShowUI(false);
        ShowModelManager.ShowModels(false);
    }
}
