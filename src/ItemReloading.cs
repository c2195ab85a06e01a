/*
 * Shows a reload countdown that fills a bar and counts the seconds down each frame, then destroys
 * itself and calls onFinish. Init must set reloadTime and the start and finish times before Update
 * reads them.
 */
using UnityEngine;

public class ItemReloading : ItemBasic
{
    public delegate void OnFinish();

    UILabel labelTime;
    UISprite spriteFG;

    float finishTime;
    float markTime;
    float reloadTime;
    float currentTime;

    OnFinish onFinish;

    public override void DoInit()
    {
        spriteFG = GameTools.GetComponent<UISprite>(gameObject, "Sprite_FG");
        labelTime = GameTools.GetComponent<UILabel>(gameObject, "Label_Time");

        spriteFG.fillAmount = 0.0f;
    }

    public void Init(float reloadTime, OnFinish of)
    {
        onFinish = of;

        this.reloadTime = reloadTime;
        markTime = Time.time;
        finishTime = markTime + reloadTime;
    }

    void Update()
    {
        currentTime = finishTime - Time.time;
        // Mathf.Lerp clamps its factor to 0..1, so a 2 s reload with 0.5 s elapsed gives a fill of
        // 0.25, and the fill never passes 1.
        spriteFG.fillAmount = Mathf.Lerp(0.0f, 1.0f, (Time.time - markTime) / reloadTime);

        if (currentTime <= 0.0f)
            TimeUp();
        else
            Show();
    }

    void Show()
    {
        // F1 keeps one decimal, so 1.5 s left reads 1.5.
        labelTime.text = currentTime.ToString("F1");
    }

    void TimeUp()
    {
        // Destroy takes effect at the end of the frame, so onFinish still runs after it.
        Destroy(gameObject);
        if (onFinish != null)
            onFinish();
    }
}
