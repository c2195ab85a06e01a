/*
 * One pop-up target that stands for a limited time. Targets marked isSingle start themselves after
 * delayTime, and the others are started through Init by TargetGroup. Init resets health, hooks the
 * TargetBody hit callback and schedules a timed fall.
 */
using UnityEngine;

public class TargetObject : MonoBehaviour {
	
	public float HP;
	public bool isSingle;
	public float delayTime;
	private bool isFall;
	private float m_hp;
	private Animator animator;
	private TargetBody targetBody;
	
	void Awake() {
		animator = transform.FindChild( "Model" ).GetComponent<Animator>();
		targetBody = GameTools.GetComponent<TargetBody>( gameObject, "Model/bazi" );
	}
	
	void Start() {
		if( isSingle ) {
			Invoke( "Init_Invoke", delayTime );
		}
	}
	
	void Init_Invoke() {
		Init( TargetManager.GetInstance().TargetLifeTime );
	}
	
	// 初始化
	public void Init( float targetLifeTime ) {
		isFall = false;
		m_hp = HP;
		targetBody.Init( OnHit );
		StandUp();
		Invoke( "Fall_Invoke", targetLifeTime );
	}
	
	// 起立
	void StandUp() {
		animator.SetTrigger( "StandUp" );
	}
	
	// 倒下
	void Fall() {
		animator.SetTrigger( "Fall" );
	}
	
	void Fall_Invoke() {
		isFall = true;
		Fall();
	}
	
	// 反馈伤害
	void OnHit( float damage ) {
		// Example: with HP 100, hits of 60 and 50 leave 40 and then -10, so the target falls on
		// the second hit. The isFall check means the reward and the fall happen at most once per
		// Init.
		m_hp -= damage;
		if( m_hp <= 0 && isFall == false ) {
			isFall = true;
			StatisticsManager.AddCoin( 0, false );
			CancelInvoke( "Fall_Invoke" );
			Fall();
		}
	}
}
