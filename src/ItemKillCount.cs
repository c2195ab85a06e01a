/*
 * Kill counter badge that stays active for LIFE_TIME seconds after each Init, while a slider
 * counts down from 1 to 0. When the slider reaches zero the object deactivates itself, and
 * OnDisable reports this through the OnReset callback.
 */
using UnityEngine;

public class ItemKillCount : ItemBasic
{
	#region constants
	private const float	LIFE_TIME	= 7f;
	#endregion

	public delegate void OnReset();

	#region property
	private UISprite		spriteSkull;
	private UILabel			labelCount;
	private UISlider		sliderTime;

	private UITweener		tweenSkull;
	private UITweener		tweenCount;

	private float			markTime;
	private OnReset			onReset;
	#endregion

	#region constructor

	public override void DoInit()
	{
		spriteSkull			= GameTools.GetComponent<UISprite>(gameObject, "Sprite_Skull");
		labelCount			= GameTools.GetComponent<UILabel>(gameObject, "Label_Count");
		sliderTime			= GameTools.GetComponent<UISlider>(gameObject, "Slider_Time");

		tweenSkull			= spriteSkull.gameObject.GetComponent<UITweener>();
		tweenCount			= labelCount.gameObject.GetComponent<UITweener>();

		ResetTime();

		// The badge starts hidden. onReset is still null at this point, so this deactivation calls
		// nobody.
		gameObject.SetActive(false);
	}

	public void Init(int count, bool isHeadshot, OnReset os)
	{
		gameObject.SetActive(true);
		onReset					= os;
		labelCount.text			= count.ToString();
		spriteSkull.enabled		= isHeadshot;
		ResetTime();

		if(isHeadshot) {
			tweenSkull.ResetToBeginning();
			tweenSkull.PlayForward();
		}

		tweenCount.ResetToBeginning();
		tweenCount.PlayForward();
	}
	
	void Update()
	{
		// E.g. 3.5 s after Init the slider reads 0.5. Calling Init again restarts the countdown
		// through ResetTime.
		sliderTime.value = Mathf.Lerp(1, 0, (Time.time - markTime) / LIFE_TIME);
		if(sliderTime.value <= 0) {
			Hide();
		}
	}

	void ResetTime()
	{
		markTime = Time.time;
	}

	void Hide()
	{
		gameObject.SetActive(false);
	}

	void OnDisable()
	{
		if(onReset != null)
			onReset();
	}
	#endregion

}
