/*
 * When shot, the barrel hands its BombChecker the OnBombResult callback. When that callback
 * reports the objects in range, the barrel spawns an explosion and damages each AS_BulletHiter it
 * can reach by ray, then shakes the camera and destroys itself.
 */
using UnityEngine;

public class OilBarrel : MonoBehaviour
{
	public GameObject ExplosionEffect;

	BombChecker bombChecker;

	void Start()
	{
		// Start must run before Init, which uses bombChecker.
		bombChecker = GameTools.GetComponent<BombChecker>(gameObject, "BombChecker");
	}

	public void Init()
	{
		bombChecker.Init(false, OnBombResult);
		rigidbody.AddForce(rigidbody.velocity.normalized);
	}

	void OnBombResult(System.Collections.Generic.List<GameObject> items)
	{
		GameObject effect = (GameObject)Instantiate(ExplosionEffect, transform.position, Quaternion.identity);
		// The explosion effect is removed after five seconds.
		Destroy(effect, 5);

		for (int i = 0; i < items.Count; i++)
		{
			// Null entries, such as objects already destroyed, are skipped.
			if (items[i] != null)
			{
				AS_BulletHiter hitTarget = items[i].GetComponent<AS_BulletHiter>();
				if (hitTarget != null)
				{
					Ray ray = new Ray(transform.position, hitTarget.transform.position - transform.position);
					RaycastHit hit;
					// Only targets that a 100-unit ray on layer 17 reaches from the barrel take
					// damage.
					if (Physics.Raycast(ray, out hit, 100, 1 << 17))
					{
						hitTarget.OnHit(ray, hit, 1500, true, true);
					}
				}
			}
		}

		CameraController.Shake();

		Destroy(gameObject);
	}
}
