/*
 * Tracks the player's hp, starting from the value passed to Init, and reports each change to
 * PlayerManager. Damage that brings hp to zero asks for revival; accepting adds the full starting
 * hp and counts a revive mission, declining runs the death callback once.
 */
using UnityEngine;

public class PlayerBody : MonoBehaviour {

    public delegate void OnDied();
    private OnDied onDied;

    private float markHP;
    private float hp;

	public void Init (float hp, OnDied onDied){
        markHP = hp;
        this.hp = hp;
        this.onDied = onDied;

        PlayerManager.GetInstance().UpdatePlayerHP(hp, false);
	}

    public void ApplyDamage(float damage)
    {
        // Hits are ignored while invincible or once hp is 0, so further damage while the revival
        // prompt is open does not ask again.
        if (GameConst.isInvincible || hp <= 0)
            return;
        
        MinusHP(damage);
        CheckHP();
    }

    private void CheckHP() {

        // Caps at the starting hp, which includes the armor bonus PlayerController passes to Init.
        if (hp >= markHP) {
            hp = markHP;
        }

        if (hp <= 0)
        {
            hp = 0;
            AskRevival();
        }
    }

    private void AskRevival()
    {
        UIManager.ShowMessageRevival(Revival, Died);
    }

    private void Revival()
    {
        // Adds the full starting hp to 0, restoring the starting value; AddHP itself does not cap.
        AddHP(markHP);
        MissionManager.Check(MissionType.UseRevive, 1);
    }
    private void Died()
    {
        if (onDied != null)
        {
            onDied();
            // Cleared after the call so the death callback runs at most once.
            onDied = null;
        }
    }

    public void AddHP(float value)
    {
        hp += value;

        PlayerManager.GetInstance().UpdatePlayerHP(hp, false);
    }
    public float GetHP() {
        return hp;
    }

    public bool IsHPFull() {
        return hp >= markHP;
    }

    private void MinusHP(float value) {
        hp -= value;

        // Before the guide reaches TALK_UI1, damage cannot take hp below 50; for example hp 60 hit
        // for 30 ends at 50.
        if (GuideManager.GetStep() < GuideManager.TALK_UI1 && hp < 50) {
            hp = 50;
        }

        PlayerManager.GetInstance().UpdatePlayerHP(hp, true);
    }
}
