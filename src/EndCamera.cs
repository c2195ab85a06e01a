/*
 * Flies the camera along the line between two raised points, then hides it. Show places the camera
 * distanceMax units from the end point on the side of the start point and aims it at the end
 * point. It then sets the flight to stop distanceMin units from the end. Shell, grenade and
 * fighter enemy types use the longer 10 to 20 range, and shell also raises both points 20 more
 * units. Update eases the position along that path and deactivates the object when the flight is
 * done.
 */
using UnityEngine;

public class EndCamera : MonoBehaviour
{
	private Vector3 startPoint;
	private Vector3 endPoint;

	private float markTime;
	private bool isShow;

	private float currentTime;

    private int distanceMax;
    private int distanceMin;
	public void Show (Vector3 start, Vector3 end, int enemyType)
	{
		startPoint = start + Vector3.up * 1.5f;
		endPoint = end + Vector3.up * 1.5f;

        distanceMin = 2;
        distanceMax = 10;


		if (enemyType == (int)EnemyType.Shell) {
			startPoint += Vector3.up * 20;
			endPoint += Vector3.up * 20;
		}
		if (enemyType == (int)EnemyType.Grenade || enemyType == (int)EnemyType.Fighter || enemyType == (int)EnemyType.Shell) {
            distanceMin = 10;
            distanceMax = 20;
        }

		Vector3 direct = startPoint - endPoint;
        // 得到摄像机起点
        transform.position = endPoint + direct * distanceMax / Vector3.Distance(startPoint, endPoint);
		transform.LookAt (endPoint);

        // 得到摄像机终点
		startPoint = transform.position;
		endPoint = endPoint + direct * distanceMin / direct.magnitude;

		markTime = Time.unscaledTime;

		isShow = true;
	}

	void Update ()
	{
		if (isShow) {

			// Dividing by 3 makes the flight last three unscaled seconds, so it still runs while
			// Time.timeScale is zero. sin(t·π/2) starts fast and slows to a stop at t = 1; for
			// example, t = 0.5 gives about 0.71 of the way.
			currentTime = (Time.unscaledTime - markTime) / 3;
			float progress = Mathf.Sin (currentTime * Mathf.PI / 2);
			transform.position = Vector3.Lerp (startPoint, endPoint, progress);

			if (currentTime >= 1) {
				isShow = false;
				gameObject.SetActive (false);
			}
		}
	}
}
