/*
 * Forwards hit damage to the callback set by Init; hits before Init are ignored.
 */
using UnityEngine;

public class TargetBody : MonoBehaviour {
	
	private OnHit onHit;
	
	public void Init( OnHit oh ) {
		this.onHit = oh;
	}
	
	public void Hit( float damage ) {
		if( onHit != null ) {
			onHit( damage );
		}
	}
	
	public delegate void OnHit( float damage );
}
