/*
 * Draws a full-screen damage overlay that fades out. Damage stuns MouseLooking if present and sets
 * alpha to 1, and each OnGUI call keeps 99% of it.
 */
using UnityEngine;

public class SelfDamageView : MonoBehaviour {
    public Texture2D TextureDamage;//贴图
    private float hitalpha = 0;	//alpha值

    public void Damage(bool isBossAttack)
    {
        MouseLooking m = gameObject.GetComponent<MouseLooking>();
        if (m != null)
            m.Stun(isBossAttack ? 50 : 10);
        hitalpha = 1;
    }

    void OnGUI()
    {
        hitalpha += -hitalpha / 100;	//减少alpha
        GUI.color = new Color(1, 1, 1, hitalpha);	//设置alpha值

        if (TextureDamage)
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), TextureDamage);
    }
}
