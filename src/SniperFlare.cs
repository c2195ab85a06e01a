/*
 * Turns this object to face the stored target when OnEnd runs; an unset target does nothing.
 */
using UnityEngine;

public class SniperFlare : MonoBehaviour {

	private GameObject target;

	public void Init( GameObject target ) {
		this.target = target;
	}

	void LookAtTarget() {
		if( target != null ) {
			transform.LookAt( target.transform );
		}
	}

	void OnEnd() {
		LookAtTarget();
	}
}
