/*
 * Floating health bar for one enemy, placed in screen space over a world point. Init sizes the
 * background, front fill and trailing fill from the given size and starts hidden. SetHP shrinks
 * the front fill at once and restarts a trail animation, which Update plays while the bar is
 * shown. ShowHP reveals the bar, or only the mission icon in that mode, and schedules HideHP half
 * a second later.
 */
using UnityEngine;

public class ItemHPBar : ItemBasic
{

	private Transform	hpBar;
	private UISprite	spriteBg;
	private UISprite	spriteMg;
	private UISprite	spriteFg;
	private UISprite	spriteMissionIcon;
	private UISprite	spriteJob;
	private UILabel		labelName;
	private UISprite	spriteNameBg;
	private bool		isShowMissionIcon;
	private bool		isShowHP;
	private float		HP;
	private Vector3		point;
	private float		width;
	private float		currentHp;
	private float		animHp;
	private float		animHpStart;
	private float		animStartTime;		// 加浅色血条动画的起始时间

	public override void DoInit()
	{
		hpBar				= transform.FindChild("Slider_HPBar");
		spriteBg			= transform.FindChild("Slider_HPBar/Sprite_Bg").GetComponent<UISprite>();
		spriteMg			= transform.FindChild("Slider_HPBar/Sprite_Mg").GetComponent<UISprite>();
		spriteFg			= transform.FindChild("Slider_HPBar/Sprite_Fg").GetComponent<UISprite>();
		spriteMissionIcon	= transform.FindChild("Sprite_MissionIcon").GetComponent<UISprite>();
		spriteJob			= transform.FindChild("Sprite_JobIcon").GetComponent<UISprite>();
		labelName			= transform.FindChild("Label_Name").GetComponent<UILabel>();
		spriteNameBg		= transform.FindChild("Label_Name/Sprite_BG").GetComponent<UISprite>();
	}

	public void Init(string name, float HP, int enemyType, Vector2 size, bool isShowMissionIcon = false)
	{
		this.HP				= HP;
		this.isShowMissionIcon = isShowMissionIcon;
		labelName.text		= name;
		hpBar.localPosition	= new Vector3(-size.x / 2, 0, 0);
		spriteBg.width		= GameTools.Float2Int(size.x + 1);
		spriteBg.height     = GameTools.Float2Int(size.y + 1);
		spriteMg.width      = GameTools.Float2Int(size.x);
		spriteMg.height		= GameTools.Float2Int(size.y);
		spriteFg.width		= GameTools.Float2Int(size.x);
		spriteFg.height     = GameTools.Float2Int(size.y);
		spriteNameBg.width  = GameTools.Float2Int(size.x + 21);
		spriteJob.spriteName = SystemManager.GetJobIconName(enemyType);
		width				= size.x;
		currentHp			= HP;
		// With a positive HP this hides every part, so a new bar stays invisible until ShowHP.
		HideHP();
	}

	public void SetPosition(Vector3 worldPoint)
	{
		if(isShowHP) {
			point = PlayerManager.GetInstance().GetCameraController().World2ScreenPoint(worldPoint);
			transform.localPosition = new Vector3(point.x, point.y, 0);
		}
	}

	public void SetHP(float hp)
	{
		animStartTime	= Time.time;
		animHp			= currentHp;
		animHpStart		= currentHp;
		currentHp		= hp;
		// The front fill width is the HP fraction of the full width, e.g. width 80, HP 100 and hp
		// 60 give 48.
		spriteFg.width	= GameTools.Float2Int(width * currentHp / HP);
	}

	public void ShowHP()
	{
		// At zero HP or below nothing is shown, and HideHP skips too, so the bar keeps whatever
		// state it had when HP ran out.
		if(currentHp > 0) {
			isShowHP = true;
			if(isShowMissionIcon) {
				spriteMissionIcon.gameObject.SetActive(true);
			} else {
				hpBar.gameObject.SetActive(true);
				labelName.gameObject.SetActive(true);
				spriteMissionIcon.gameObject.SetActive(false);
				spriteJob.gameObject.SetActive(true);
			}
			// Cancelling first restarts the half-second timer, so repeated hits keep the bar up
			// until 0.5 s after the last one.
			CancelInvoke("HideHP");
			Invoke("HideHP", 0.5f);
		}
	}

	private void HideHP()
	{
		if(currentHp > 0) {
			isShowHP = false;
			hpBar.gameObject.SetActive(false);
			spriteMissionIcon.gameObject.SetActive(false);
			labelName.gameObject.SetActive(false);
			spriteJob.gameObject.SetActive(false);
		}
	}

	public void Update()
	{
		if(isShowHP) {
			// t reaches 1 after 0.5 s and Lerp clamps it there, so the trail slides from the old
			// HP to the new HP in half a second, e.g. from 80 to 48 pixels in the case above.
			animHp			= Mathf.Lerp(animHpStart, currentHp, (Time.time - animStartTime) * 2f);
			spriteMg.width	= GameTools.Float2Int(width * animHp / HP);
		}
	}
}
