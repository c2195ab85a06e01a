/*
 * Older kill badge with one arrow per kill up to KILL_COUNT, an optional headshot skull and a
 * fade-and-scale entrance. It destroys itself LIFE_TIME seconds after the latest Init and calls
 * OnReset from OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemKillCountOld : ItemBasic
{
	#region constants
	private const int	KILL_COUNT = 6;
	private const float	LIFE_TIME = 3f;
	#endregion

	public delegate void OnReset();

	#region property
	private TweenAlpha			tweenAlpha;
	private TweenScale			tweenScale;
	private List<UISprite>		spriteArrows = new List<UISprite>();
	private UISprite			spriteSkull;
	private OnReset				onReset;
	#endregion

	#region constructor

	public override void DoInit()
	{
		tweenAlpha			= GetComponent<TweenAlpha>();
		tweenScale			= GetComponent<TweenScale>();
		spriteSkull			= GameTools.GetComponent<UISprite>(gameObject, "Sprite_Skull");

		for(int i = 0; i < KILL_COUNT; i++) {
			Transform s		= transform.FindChild("Arrows/Sprite_" + i);
			spriteArrows.Add(s.GetComponent<UISprite>());
			s.gameObject.SetActive(false);
		}
	}

	public void Init(int count, bool isHeadShot, OnReset onReset)
	{
		this.onReset			= onReset;

		for(int i = 0; i < KILL_COUNT; i++) {
			// Arrow i shows when i < count, so a count of 6 or more shows all six arrows and a
			// count of 0 or less shows none.
			spriteArrows[i].gameObject.SetActive(i < count);
		}

		spriteSkull.gameObject.SetActive(isHeadShot);

		tweenAlpha.GetComponent<UISprite>().alpha = 0;
		tweenAlpha.ResetToBeginning();
		tweenAlpha.PlayForward();
		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();
		
		// Cancelling first means that calling Init again restarts the three-second lifetime.
		CancelInvoke("DestroyMyself");
		Invoke("DestroyMyself", LIFE_TIME);
	}
	
	void DestroyMyself()
	{
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		if(onReset != null)
			onReset();
	}
	#endregion

}
