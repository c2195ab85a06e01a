/*
 * Runs a target-range session. Awake loads the target prefab, finds the player point, and collects
 * child groups Group0, Group1 and so on up to the first missing number. Start activates one group,
 * and each activation schedules the next after GroupInvertalTime, cycling through the groups until
 * Size activations have run. After that, End_Invoke reports the game finished.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetManager : MonoBehaviour
{
	public float GroupInvertalTime;
	public float TargetInvertalTime;
	public float TargetLifeTime;
	public int Size;

	private List<TargetGroup> groups = new List<TargetGroup>();

    private GameObject targetPrefab;
    private Destination playerPoint;

    private int groupIndex;

	private int groupCount;

	private static TargetManager instance;

	void Awake ()
	{
		instance = this;

		InitTargetPrefab();
		InitPlayerPoint();

		InitGroups();
	}

	void Start()
	{
		TargetsStandUp_Invoke ();
	}

	public static TargetManager GetInstance ()
	{
		return instance;
	}

	private void TargetsStandUp ()
	{
		// Size counts activations, not distinct groups: three groups with Size 5 run groups 0, 1,
		// 2, 0, 1. Invoke finds methods by name string, so renaming either target method stops the
		// schedule.
		if (groupCount < Size) {
			Invoke ("TargetsStandUp_Invoke", GroupInvertalTime);
		} else {
			Invoke("End_Invoke", GroupInvertalTime);
		}
	}

	private void TargetsStandUp_Invoke ()
	{
		groupCount ++;
		groups [groupIndex++].Init (TargetInvertalTime, TargetLifeTime);
		if (groupIndex >= groups.Count) {
			groupIndex = 0;
		}
		TargetsStandUp ();
	}

    private void End_Invoke()
    {
        GameUIManager.GetInstance().GameFinish(true);
    }

    private void InitTargetPrefab()
    {
        targetPrefab = Resources.Load("Target/TargetObject") as GameObject;
    }

    public static GameObject GetTargetPrefab()
    {
        return instance.targetPrefab;
    }

    private void InitPlayerPoint()
    {
        playerPoint = GameTools.GetComponent<Destination>(gameObject, "Scene/Points/PlayerPoint");
    }

    public static Destination GetPlayerPoint()
    {
        return instance.playerPoint;
    }

	private void InitGroups ()
	{
		// The loop stops at the first missing index, so any group after a gap is never collected.
		for (int i = 0; ; i++) {
			Transform ct = transform.FindChild ("Scene/Points/Groups/Group" + i);
			if (ct == null) {
				break;
			}
			groups.Add (ct.GetComponent<TargetGroup> ());
		}
	}
}
