using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Talks to the rank server over HTTP. Nothing in a scene carries it, so the first GetInstance
/// makes its own object, kept across scene loads. A failed request is logged and its callback is
/// not called.
/// </summary>
public class Messager : MonoBehaviour
{
    static Messager instance;

    //服务器地址
    string url;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        url = Environment.GetEnvironmentVariable("RANK_SERVER_URL") ?? "http://127.0.0.1:8642/";
        if (!url.EndsWith("/"))
        {
            url += "/";
        }
    }

    public static Messager GetInstance()
    {
        if (instance == null)
        {
            new GameObject("Messager").AddComponent<Messager>();
        }
        return instance;
    }

    /// <summary>
    /// 获取排行榜
    /// </summary>
    public void GetRanks(MsgrDelegateFunc cb)
    {
        StartCoroutine(Request("ranks?name=" + PlayerName(), null, cb));
    }

    /// <summary>
    /// 获取排名奖励
    /// </summary>
    public void GetRewards(MsgrDelegateFunc cb)
    {
        StartCoroutine(Request("rewards?name=" + PlayerName(), null, cb));
    }

    /// <summary>
    /// 上传波次数和杀敌数
    /// </summary>
    public void UploadPoint(int waveCount, int killCount)
    {
        WWWForm form = new WWWForm();
        form.AddField("name", SystemManager.GetPlayerData().name);
        form.AddField("waves", waveCount);
        form.AddField("kills", killCount);
        StartCoroutine(Request("upload", form, null));
    }

    string PlayerName()
    {
        return Uri.EscapeDataString(SystemManager.GetPlayerData().name);
    }

    IEnumerator Request(string path, WWWForm form, MsgrDelegateFunc cb)
    {
        WWW www = form == null ? new WWW(url + path) : new WWW(url + path, form);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Messager: " + path + " failed: " + www.error);
        }
        else if (cb != null)
        {
            cb(www.text);
        }
    }
}
