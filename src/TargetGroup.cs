/*
 * Runs a shooting-range lane of targets that stand up one at a time. Awake creates one target at
 * each numbered Point child. Init stores the timing, picks one of seven standing orders at random
 * and starts a chain of delayed calls. Each call stands up the next target in that order with the
 * given lifetime, then schedules the following call until every target has been raised once.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class TargetGroup : MonoBehaviour {
	
	/// <summary>
	/// Random.Range with int arguments excludes the maximum, so Init picks a pattern from 0 to 6,
	/// matching the seven cases in InitIndex.
	/// </summary>
	private const int TYPE_MAX = 7;
	private float intervalTime;
	private float targetLifeTime;
	private int targetIndex;
	/// <summary>
	/// Order in which target positions are raised; it always holds every position exactly once.
	/// </summary>
	private int[] indexGroup;
	private List<GameObject> points = new List<GameObject>();
	private List<TargetObject> targets = new List<TargetObject>();
	
	void Awake() {
		InitPoints();
		CreateTargets();
	}
	
	// 初始化
	public void Init( float intervalTime, float targetLifeTime ) {
		// 设置时间
		this.intervalTime = intervalTime;
		this.targetLifeTime = targetLifeTime;
		// 初始化 目标索引
		targetIndex = 0;
		// 初始化 队列索引
		InitIndex( Random.Range( 0, TYPE_MAX ) );
		// 开始起立目标
		TargetsStandUp();
	}
	
	// 初始化 坐标点
	void InitPoints() {
		Transform point;
		// Collects Point0, Point1 and so on, stopping at the first missing number.
		for( int i = 0; i < i + 1; i++ ) {
			point = transform.FindChild( "Point" + i );
			if( point == null ) {
				break;
			}
			points.Add( point.gameObject );
		}
	}
	
	// 创建 目标
	void CreateTargets() {
		GameObject target;
		for( int i = 0; i < points.Count; i++ ) {
			target = GameTools.Create( TargetManager.GetTargetPrefab(), points[ i ] );
			targets.Add( target.GetComponent<TargetObject>() );
		}
	}
	
	// 起立目标
	void TargetsStandUp() {
		// Each call waits intervalTime; with 5 targets and a 1 second interval, they rise at 1, 2,
		// 3, 4 and 5 seconds after Init.
		Invoke( "TargetsStandUp_Invoke", intervalTime );
	}
	void TargetsStandUp_Invoke() {
		// 对队列中的目标进行起立
		targets[ indexGroup[ targetIndex++ ] ].Init( targetLifeTime );
		// 未完成队列
		if( targetIndex < targets.Count ) {
			// 继续起立
			TargetsStandUp();
		}
	}
	
	// 初始化 目标队列
	void InitIndex( int type ) {
		// 初始化 目标队列
		indexGroup = new int[ targets.Count ];
		// 目标队列 索引
		int index = 0;
		// 相反方向
		bool isReverse = false;
		// 放置过的target
		List<int> groupCopy = new List<int>();
		// Examples for 5 targets: case 0 gives 0,1,2,3,4 and case 1 gives 4,3,2,1,0.
		switch( type ) {
			// 顺序
			case 0: {
					for( int i = 0; i < targets.Count; i++ ) {
						indexGroup[ index++ ] = i;
					}
				}
				break;
			// 逆序
			case 1: {
					for( int i = targets.Count - 1; i >= 0; i-- ) {
						indexGroup[ index++ ] = i;
					}
				}
				break;
			// 双数顺序，单数顺序
			case 2: {
					// 双数
					for( int i = 0; i < targets.Count; i++ ) {
						// For 5 targets this gives 0,2,4,1,3.
						if( i % 2 == 0 ) {
							indexGroup[ index++ ] = i;
						}
					}
					// 单数
					for( int i = 0; i < targets.Count; i++ ) {
						if( i % 2 == 1 ) {
							indexGroup[ index++ ] = i;
						}
					}
				}
				break;
			// 双数逆序，单数逆序
			case 3: {
					// 双数 
					for( int i = targets.Count - 1; i >= 0; i-- ) {
						// For 5 targets this gives 4,2,0,3,1.
						if( i % 2 == 0 ) {
							indexGroup[ index++ ] = i;
						}
					}
					// 单数 
					for( int i = targets.Count - 1; i >= 0; i-- ) {
						if( i % 2 == 1 ) {
							indexGroup[ index++ ] = i;
						}
					}
				}
				break;
			// 双数顺序，单数逆序
			case 4: {
					// 双数
					for( int i = 0; i < targets.Count; i++ ) {
						// For 5 targets this gives 0,2,4,3,1.
						if( i % 2 == 0 ) {
							indexGroup[ index++ ] = i;
						}
					}
					// 单数
					for( int i = targets.Count - 1; i >= 0; i-- ) {
						if( i % 2 == 1 ) {
							indexGroup[ index++ ] = i;
						}
					}
				}
				break;
			// 从两边开始
			case 5: {
					for( int i = 0; i < targets.Count; i++ ) {
						indexGroup[ index++ ] = i;
					}
					index = 0;
					isReverse = false;
					groupCopy = new List<int>( indexGroup );
					// Alternately takes the first and last remaining positions; for 5 targets this
					// gives 0,4,1,3,2.
					while( groupCopy.Count > 0 ) {
						if( isReverse ) {
							indexGroup[ index++ ] = groupCopy[ groupCopy.Count - 1 ];
							groupCopy.RemoveAt( groupCopy.Count - 1 );
						}
						else {
							indexGroup[ index++ ] = groupCopy[ 0 ];
							groupCopy.RemoveAt( 0 );
						}
						isReverse = !isReverse;
					}
				}
				break;
			// 从两边开始，然后从中间向外倒
			case 6: {
					for( int i = 0; i < targets.Count; i++ ) {
						indexGroup[ index++ ] = i;
					}
					index = 0;
					isReverse = false;
					groupCopy = new List<int>( indexGroup );
					while( groupCopy.Count > 0 ) {
						if( isReverse ) {
							indexGroup[ index++ ] = groupCopy[ groupCopy.Count - 1 ];
							groupCopy.RemoveAt( groupCopy.Count - 1 );
						}
						else {
							indexGroup[ index++ ] = groupCopy[ 0 ];
							groupCopy.RemoveAt( 0 );
						}
						isReverse = !isReverse;
					}
					// 从中间向外倒
					index = 0;
					// Reverses the alternating order built above; for 5 targets, 0,4,1,3,2 becomes
					// 2,3,1,4,0.
					groupCopy = new List<int>( indexGroup );
					for( int i = groupCopy.Count - 1; i >= 0; i-- ) {
						indexGroup[ index++ ] = groupCopy[ i ];
					}
				}
				break;
		}
	}
}
