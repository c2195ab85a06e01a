/*
 * Loading screen for level changes. LoadStart resets the progress, shows the general info and
 * starts loading the scene named by LoadingManager. Update advances the shown percentage by 1% per
 * frame and calls LoadingManager.HideLoading once both the display and the real load are complete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelLoading : PanelBasic
{
    UILabel labelProgress;
    GameObject infoGeneral;
    GameObject infoPK;
    AsyncOperation async;
    float curProgressValue;
    float realProgressValue;
    bool destroy;

    public override void DoInit()
    {
        labelProgress = GameTools.GetComponent<UILabel>(gameObject, "Label_Progress");
        infoGeneral = transform.FindChild("Info_General").gameObject;
        infoPK = transform.FindChild("Info_PK").gameObject;
    }

    /// <summary>
    /// Resets every progress field so the panel can be reused for each load.
    /// </summary>
    public void LoadStart()
    {
        curProgressValue = 0f;
        realProgressValue = 0f;
        labelProgress.text = string.Empty;
        async = null;
        destroy = false;

        ShowGeneral();
        StartCoroutine(StartLoading());
    }

    private void ShowPKEnemyInfo()
    {
        infoGeneral.SetActive(false);
        infoPK.SetActive(true);
    }

    private void ShowGeneral()
    {
        infoGeneral.SetActive(true);
        infoPK.SetActive(false);
    }

    public void Update()
    {
        if (async == null || destroy)
        {
            return;
        }

        // The real progress only decides completion; the label follows curProgressValue.
        if (!async.isDone)
        {
            realProgressValue = async.progress;
        }
        else
        {
            realProgressValue = 1f;
        }
        // Climbs 1% per frame. After the load is done, the Lerp pulls the value toward 100%
        // faster.
        curProgressValue = Mathf.Clamp01(curProgressValue + 0.01f);
        if (curProgressValue < 1f && async.isDone)
        {
            curProgressValue = Mathf.Lerp(curProgressValue, 1f, curProgressValue);
        }
        labelProgress.text = (int)(curProgressValue * 100) + "%";
        if (curProgressValue >= 1f && realProgressValue >= 1f)
        {
            // Set before HideLoading so the hide request is made only once per load.
            destroy = true;
            LoadingManager.GetInstance().HideLoading();
        }
    }

    IEnumerator StartLoading()
    {
        async = Application.LoadLevelAsync(LoadingManager.GetInstance().GetLevelName());
        yield return async;
    }
}
