/*
 * Fires a bomb from BulletPoint each time Shoot passes the FireRate gate, playing SoundFire and
 * tilting the bomb's forward by a small random offset scaled by Spread.
 */
using UnityEngine;

public class GunSupport : MonoBehaviour
{
	public float Damage;//伤害
	public float FireRate;//射速
	public int Spread;//偏移最大值
	public Transform BulletPoint;//子弹发出点
	public GameObject BulletPrefab;//子弹
	public AudioClip SoundFire;

	float markTime;

	public void Shoot()
	{
		if (IsTimeDone())
		{
			PlaySound(SoundFire);
			Bomb bomb = CreateBullet().GetComponent<Bomb>();
			bomb.Init(1500);
		}
	}

	bool IsTimeDone()
	{
		bool isDone = markTime + FireRate < Time.time;
		if (isDone)
		{
			markTime = Time.time;
		}
		return isDone;
	}

	GameObject CreateBullet()
	{
		if (BulletPrefab != null)
		{
			GameObject item = GameTools.Create(BulletPrefab, BulletPoint.position, BulletPoint.rotation, null);
			// Spread is an int, so each axis draws a whole number from -Spread up to Spread-1
			// before the 0.001 scale. For example, Spread 5 shifts each axis by between -0.005 and
			// 0.004.
			item.transform.forward = item.transform.forward + new Vector3(Random.Range(-Spread, Spread), Random.Range(-Spread, Spread), Random.Range(-Spread, Spread)) * 0.001f;
			return item;
		}
		return null;
	}

	void PlaySound(AudioClip clip)
	{
		if (clip != null)
		{
			this.audio.PlayOneShot(clip);
		}
	}
}
