using UnityEngine;

/// <summary>
/// Cooldown overlay of an in-game prop button: the fill runs from 1 to 0 and the button is off
/// until it is empty.
/// </summary>
public class PropTimeDelay : MonoBehaviour
{
    UISprite spriteCD;
    UIButton button;
    float totalTime;
    float leftTime;

    void Awake()
    {
        spriteCD = GetComponent<UISprite>();
        button = transform.parent.GetComponent<UIButton>();
        spriteCD.fillAmount = 0;
    }

    public void StartTime(float seconds)
    {
        totalTime = seconds;
        leftTime = seconds;
        spriteCD.fillAmount = 1;
        button.enabled = false;
    }

    void Update()
    {
        if (!button.enabled)
        {
            leftTime -= Time.deltaTime;
            if (leftTime <= 0)
            {
                spriteCD.fillAmount = 0;
                button.enabled = true;
            }
            else
            {
                spriteCD.fillAmount = leftTime / totalTime;
            }
        }
    }
}
