/*
 * Startup panel that loads the Models scene asynchronously while showing a percentage. When
 * loading is done, it swaps the loading display for a tap-anywhere button that leaves for the Main
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelInit : MonoBehaviour
{
    const string BUTTON_ANY = "Button_Any";
    const string LOADING = "Loading";
    const string LOADING_SPRITE = "Loading/Sprite_Loading";
    const string LOADING_LABEL = "Loading/Label_Progress";

    GameObject buttonAny;
    GameObject loading;
    UILabel labelProgress;
    /// <summary>
    /// Null until the coroutine starts the load; Update waits while it is null.
    /// </summary>
    AsyncOperation async;
    float curProgressValue;
    float realProgressValue;
    /// <summary>
    /// Set once loading is shown complete, so Update stops working on later frames.
    /// </summary>
    bool destroy;

    private void Awake()
    {
        labelProgress = GameTools.GetComponent<UILabel>(gameObject, LOADING_LABEL);
        GameTools.SetButton(gameObject, BUTTON_ANY, OnButtonAny);
        buttonAny = GameTools.GetGameObject(gameObject, BUTTON_ANY);
        loading = GameTools.GetGameObject(gameObject, LOADING);

        buttonAny.SetActive(false);
        loading.SetActive(true);
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    private void OnButtonAny()
    {
        // The panel hides itself before the Main scene load starts and the top panel is shown.
        gameObject.SetActive(false);
        //进入主场景
        SystemManager.LoadScene("Main", true);
        UIManager.GetInstance().ShowTopPanel();
    }

    public void Start()
    {
        curProgressValue = 0f;
        realProgressValue = 0f;
        labelProgress.text = string.Empty;
        async = null;
        destroy = false;
        StartCoroutine(StartLoading());
    }

    public void Update()
    {
        if (async == null || destroy)
        {
            return;
        }

        if (!async.isDone)
        {
            // The real progress is tracked separately from the displayed value and only gates
            // completion.
            realProgressValue = async.progress;
        }
        else
        {
            realProgressValue = 1f;
        }
        // The shown percentage climbs 1% per frame up to 100% no matter how fast the real load
        // runs; once the load is done, the Lerp uses the value itself as t and so jumps closer to
        // 100%.
        curProgressValue = Mathf.Clamp01(curProgressValue + 0.01f);
        if (curProgressValue < 1f && async.isDone)
        {
            curProgressValue = Mathf.Lerp(curProgressValue, 1f, curProgressValue);
        }
        labelProgress.text = (int)(curProgressValue * 100) + "%";
        // Both values must reach 1, so the button never appears before the real load finishes.
        if (curProgressValue >= 1f && realProgressValue >= 1f)
        {
            destroy = true;
            buttonAny.SetActive(true);
            loading.SetActive(false);
        }
    }

    IEnumerator StartLoading()
    {
        // The coroutine just starts the load and waits on it; Update polls the operation.
        async = Application.LoadLevelAsync("Models");
        yield return async;
    }
}
