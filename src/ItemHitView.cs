/*
 * Plays one hit splash at a random spot with a random sprite, rotation and start delay. When its
 * alpha tween finishes, it notifies the caller and destroys itself.
 */
using UnityEngine;

public class ItemHitView : ItemBasic
{
	public delegate void OnEnd();

	private UISprite spriteIcon;
	private TweenAlpha tween;
	private OnEnd onEnd;

	public override void DoInit()
	{
		spriteIcon	= transform.FindChild("Sprite_Icon").GetComponent<UISprite>();
		tween		= GetComponent<TweenAlpha>();
	}

	public void Init(OnEnd oe)
	{
		onEnd = oe;
		transform.localPosition			= new Vector3(Random.Range(-300f, 300f), Random.Range(-300f, 300f), 0);
		// The integer Range excludes its upper bound, so the sprite is one of HitView0 to
		// HitView3.
		spriteIcon.spriteName			= "HitView" + UnityEngine.Random.Range(0, 4);
		spriteIcon.MakePixelPerfect();
		spriteIcon.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
		tween.delay						= Random.Range(0f, 0.5f);
		tween.AddOnFinished(OnFinished);
	}

	void OnFinished()
	{
		if(onEnd != null)
			onEnd();
		Destroy(gameObject);
	}
}
