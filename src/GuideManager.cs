/*
 * Runs the tutorial as a numbered sequence of steps, with the current step held in a scene-wide
 * singleton and loaded from saved player data on Start. Guide shows the prompt for the current
 * step and marks guiding as active, often pausing the game; other code reports completion through
 * StepDone. While guiding is active, StepDone schedules the next prompt after a step-specific
 * delay, unpauses, hides the guide UI and advances the step by one. Because the delayed call reads
 * the step when it fires, it shows the step after the one just finished. A few steps write a later
 * step to player data as a resume point.
 */
using UnityEngine;

public class GuideManager : MonoBehaviour {

	public const int WAVE_INDEX0 = 0;
	public const int WAVE_INDEX1 = 1;
	public const int WAVE_INDEX2 = 2;
	public const int WAVE_INDEX3 = 3;

	/// <summary>
	/// Step numbers run from 0 to 43 in tutorial order, because AddStep only ever adds one;
	/// inserting a step means renumbering every step after it.
	/// </summary>
	public const int GET_GIFT = 0;
	public const int TALK_START = 1;
	public const int MODE_GENERAL0 = 2;
	public const int MAP_ICON0 = 3;
	public const int BUTTON_PLAY0 = 4;
	public const int START_FIGHT = 5;
	public const int AIM = 6;
	public const int SQUAT = 7;
	public const int SHOOT = 8;
	public const int TALK_WAIT0 = 9;
	public const int TALK_WAIT1 = 10;
	public const int GRENADE = 11;
	public const int TALK_TANK = 12;
	public const int RPG = 13;
	public const int BLOOD = 14;
	public const int ARROW = 15;
	public const int TALK_SUPPORT = 16;
	public const int SUPPORT = 17;
	public const int TALK_BACK = 18;
	public const int TALK_UI0 = 19;
	public const int GIFT = 20;
	public const int TALK_UI1 = 21;
	public const int TALK_UPGRADE_LEVEL0 = 22;
	public const int MENU_UPGRADE_LEVEL = 23;
	public const int TALK_UPGRADE_LEVEL1 = 24;
	public const int BUTTON_UPGRADE_ITEM = 25;
	public const int SELECT_EXPCARD = 26;
	public const int BUTTON_ACCEPT = 27;
	public const int BUTTON_UPGRADE_LEVEL = 28;
	public const int WAIT = 29;
	public const int TALK_UPGRADE_LEVEL2 = 30;
	public const int BUTTON_BACK = 31;
	public const int MODE_GENERAL1 = 32;
	public const int MAP_ICON1 = 33;
	public const int BUTTON_PLAY1 = 34;
	public const int SNIPER_LEVEL_START = 35;
	public const int SNIPER_TALK0 = 36;
	public const int CHANGE_WEAPON = 37;
	public const int FIND_ENEMY = 38;
	public const int HIT_ENEMY = 39;
	public const int SNIPER_TALK = 40;
	public const int SNIPER_SHOOT = 41;
	public const int SNIPER_TALK1 = 42;
	public const int FINISH = 43;

	private int step;
	private bool isGuiding;
	/// <summary>
	/// Set in Awake; every static method dereferences it, so a GuideManager must exist in the scene
	/// before any of them is called.
	/// </summary>
	private static GuideManager instance;

	void Awake() {
		instance = this;
	}

	void Start() {
		// Resuming starts at whatever step was last saved, which is one of the checkpoints written
		// in GIFT, WAIT or SNIPER_SHOOT.
		step = SystemManager.GetPlayerData().guideStep;
	}

	public static int GetStep() {
		return instance.step;
	}

	public static bool IsCurrentGuideStep( int currentStep ) {
		return instance.step == currentStep;
	}

	void AddStep() {
		step++;
	}

	public static void LoadScene() {
		SystemManager.LoadScene( "10", false );
	}

	public static void Guide() {
		instance.GuideStep();
	}

	public static void StepDone() {
		// Stray completion calls made while no prompt is active are ignored, so a step cannot be
		// skipped twice.
		if( instance.isGuiding == false ) {
			return;
		}
		// The delay is chosen by the step just finished, read before AddStep below. Steps not
		// listed here, such as SHOOT or GRENADE, advance without scheduling anything, and the next
		// prompt waits for an outside call to Guide.
		switch( GetStep() ) {
			case GET_GIFT:
			case TALK_START:
			case MODE_GENERAL0:
			case MAP_ICON0:
			case START_FIGHT:
			case TALK_UI0:
			case GIFT:
			case TALK_UI1:
			case TALK_UPGRADE_LEVEL0:
			case MENU_UPGRADE_LEVEL:
			case TALK_UPGRADE_LEVEL1:
			case BUTTON_UPGRADE_ITEM:
			case SELECT_EXPCARD:
			case BUTTON_ACCEPT:
			case WAIT:
			case TALK_UPGRADE_LEVEL2:
			case BUTTON_BACK:
			case MODE_GENERAL1:
			case MAP_ICON1:
			case CHANGE_WEAPON:
			case SNIPER_TALK: {
					// The 0.1 second delay still defers the next prompt until after AddStep has
					// run.
					DelayStep( 0.1f );
				}
				break;
			case TALK_WAIT1:
			case RPG:
			case TALK_SUPPORT:
			case BUTTON_UPGRADE_LEVEL:
			case HIT_ENEMY: {
					DelayStep( 1f );
				}
				break;
			case AIM: {
					DelayStep( 3 );
				}
				break;
			case SQUAT:
			case SNIPER_LEVEL_START:
			case SNIPER_SHOOT: {
					DelayStep( 2 );
				}
				break;
			case ARROW: {
					GuideUIManager.ShowArrow( false );
					// Hides the arrow at once but holds the next prompt for 10 seconds.
					DelayStep( 10 );
				}
				break;
			case SUPPORT: {
					DelayStep( 6 );
				}
				break;
			case TALK_BACK: {
					// Finishing the battle part restores the main UI and loads the Main scene,
					// then shows TALK_UI0 half a second later.
					UIManager.ShowUI( true );
					ShowModelManager.ShowModels( true );
					SystemManager.LoadScene( "Main", true );
					UIManager.GetInstance().ShowPanel( "Panel_Main" );
					DelayStep( 0.5f );
				}
				break;
		}
		// These four lines run for every step, including the unlisted ones.
		instance.isGuiding = false;
		GameTools.GamePause( false );
		GuideUIManager.Hide();
		instance.AddStep();
	}

	static void DelayStep( float time ) {
		// Invoke calls the method by its name string, so renaming DelayStep_Invoke silently stops
		// the sequence.
		instance.Invoke( "DelayStep_Invoke", time );
	}

	void DelayStep_Invoke() {
		GuideStep();
	}

	void DelayDone() {
		StepDone();
	}

	void GuideStep() {
		// Both the prompt and the handling of the switch use the step as it stands when this call
		// runs.
		int step = GetStep();
		Debug.Log( "Step: " + step );
		// Set before the switch so that steps which call StepDone immediately, such as GET_GIFT,
		// RPG and SNIPER_LEVEL_START, pass its guard.
		isGuiding = true;
		switch( step ) {
			case GET_GIFT: {
					StepDone();
				}
				break;
			case TALK_START: {
                    UIManager.DisableButtonBackBinding();
					GuideUIManager.ShowBG( true );
					GuideUIManager.ShowTalk( "敌人已经攻占了城市，我们被包围了，必须想办法突围才行。敌人来了，准备战斗！" );
				}
				break;
			case MODE_GENERAL0: {
					GuideUIManager.ShowBG( false );
					GuideUIManager.ShowPoint( MODE_GENERAL0, "", FingerType.None );
				}
				break;
			case MAP_ICON0: {
					GuideUIManager.ShowPoint( MAP_ICON0, "", FingerType.None );
				}
				break;
			case BUTTON_PLAY0: {
					GuideUIManager.ShowPoint( BUTTON_PLAY0, "", FingerType.None );
				}
				break;
			case START_FIGHT: {
					GuideUIManager.ShowBG( true );
					GuideUIManager.ShowTalk( "敌人来了，准备战斗！" );
				}
				break;
			case AIM: {
					GuideUIManager.HideAllPoint();
					GuideUIManager.ShowBG( false );
					GuideUIManager.ShowPoint( AIM, "滑动屏幕进行瞄准", FingerType.Position );
					GameTools.GamePause( true );
				}
				break;
			case SQUAT: {
					GuideUIManager.ShowPoint( SQUAT, "下方按键进行躲避", FingerType.Scale );
					GameTools.GamePause( true );
				}
				break;
			case SHOOT: {
					GuideUIManager.ShowPoint( SHOOT, "右侧按键进行射击", FingerType.Scale );
					GameTools.GamePause( true );
				}
				break;
			case TALK_WAIT0: {
					GuideUIManager.ShowTalk( "敌人又过来了，你尽量拖住他们，我想办法呼叫支援，我们必须尽快离开这里。" );
					GameTools.GamePause( true );
				}
				break;
			case TALK_WAIT1: {
					GuideUIManager.ShowTalk( "我刚刚联络到了战斗机，他正在赶过来，坚持住！" );
					GameTools.GamePause( true );
				}
				break;
			case GRENADE: {
					PropManager.AddProp( PropIndex.Grenade, 1 );
					GuideUIManager.ShowPoint( GRENADE, "使用手雷可同时消灭多名敌人。", FingerType.Scale );
					GameTools.GamePause( true );
				}
				break;
			case TALK_TANK: {
					GuideUIManager.ShowTalk( "敌人的坦克过来了，小心！" );
					GameTools.GamePause( true );
				}
				break;
			case RPG: {
					StepDone();
				}
				break;
			case BLOOD: {
					PropManager.AddProp( PropIndex.Blood, 1 );
					GuideUIManager.ShowPoint( BLOOD, "你的生命值降低了，快使用急救包治疗自己。", FingerType.Scale );
					GameTools.GamePause( true );
				}
				break;
			case ARROW: {
					GuideUIManager.ShowArrow( true );
					GuideUIManager.ShowPoint( ARROW, "掩体是无法挡手雷或炮击的伤害的，一定要及时躲避！", FingerType.Scale );
					GameTools.GamePause( true );
				}
				break;
			case TALK_SUPPORT: {
					GuideUIManager.ShowTalk( "敌人太多了，这样下去会被消灭的。\n等等，空中支援到了，快使用援护攻击！" );
					GameTools.GamePause( true );
				}
				break;
			case SUPPORT: {
					PropManager.AddProp( PropIndex.Support, 1 );
					GuideUIManager.ShowPoint( SUPPORT, "援护攻击可以同时消灭大量敌人", FingerType.Scale );
					GameTools.GamePause( true );
				}
				break;
			case TALK_BACK: {
					GuideUIManager.ShowBox( 2 );
					// Makes the player invincible from this step on; nothing in this class clears
					// the flag.
					GameConst.isInvincible = true;
					GuideUIManager.ShowTalk( "趁现在赶快撤离这里，我们必须计划一下，怎样重新夺回城市。" );
				}
				break;
			case TALK_UI0: {
					GuideUIManager.ShowBG( true );
					GuideUIManager.ShowTalk( "我们失去了大部分的物资和装备，只能重新进行整备了。不过我们联络到了一个黑市商人，他愿意出售一些我们丢失的物资，也算是帮了咱们一个忙。" );
				}
				break;
			case GIFT: {
					GuideUIManager.ShowBG( false );
					PropManager.AddProp( PropIndex.Blood, 5 );
					PropManager.AddProp( PropIndex.Grenade, 5 );
					PropManager.AddProp( PropIndex.Support, 3 );
					// Saves TALK_UI1 as the resume point, so a restart after this skips the battle
					// part.
					SystemManager.GetPlayerData().guideStep = TALK_UI1;
					SystemManager.UpdatePlayerData();
					GuideUIManager.ShowGift();
					UmengManager.MarkEvent( "Guide_Step_1" );
				}
				break;
			case TALK_UI1: {
                    UIManager.DisableButtonBackBinding();
					GuideUIManager.ShowBG( true );
					GuideUIManager.ShowTalk( "我们要夺回城市的控制权，现在只有靠你了。我制定了一套计划，相信以你能力绝对可以做到的。" );
				}
				break;
			case TALK_UPGRADE_LEVEL0: {
					GuideUIManager.ShowTalk( "我们需要不断提升装备，来应对更强的敌人，现在来强化一下你的武器吧。" );
				}
				break;
			case MENU_UPGRADE_LEVEL: {
					GuideUIManager.ShowBG( false );
					GuideUIManager.ShowPoint( MENU_UPGRADE_LEVEL, "", FingerType.None );
				}
				break;
			case TALK_UPGRADE_LEVEL1: {
					GuideUIManager.ShowTalk( "经验牌是你升级装备必不可少的物品，只要完成关卡就可以获得，这次就特别奖励你一个吧。" );
				}
				break;
			case BUTTON_UPGRADE_ITEM: {
					EquipmentManager.AddExpCard( ExpCardType.Middle );
					GuideUIManager.ShowPoint( BUTTON_UPGRADE_ITEM, "", FingerType.None );
				}
				break;
			case SELECT_EXPCARD: {
					GuideUIManager.ShowPoint( SELECT_EXPCARD, "", FingerType.None );
				}
				break;
			case BUTTON_ACCEPT: {
					GuideUIManager.ShowPoint( BUTTON_ACCEPT, "", FingerType.None );
				}
				break;
			case BUTTON_UPGRADE_LEVEL: {
					GuideUIManager.ShowPoint( BUTTON_UPGRADE_LEVEL, "", FingerType.None );
				}
				break;
			case WAIT: {
					GuideUIManager.ShowBox( 0 );
					// Saves SNIPER_LEVEL_START as the resume point; DelayDone then completes this
					// step by itself after 3 seconds, without any player action.
					SystemManager.GetPlayerData().guideStep = SNIPER_LEVEL_START;
					SystemManager.UpdatePlayerData();
					instance.Invoke( "DelayDone", 3f );
					UmengManager.MarkEvent( "Guide_Step_2" );
				}
				break;
			case TALK_UPGRADE_LEVEL2: {
					GuideUIManager.ShowTalk( "你的战斗力更强了，去夺回我们的城市吧。" );
				}
				break;
			case BUTTON_BACK: {
					GuideUIManager.ShowPoint( BUTTON_BACK, "", FingerType.None );
				}
				break;
			case MODE_GENERAL1: {
					GuideUIManager.ShowPoint( MODE_GENERAL1, "", FingerType.None );
				}
				break;
			case MAP_ICON1: {
					GuideUIManager.ShowPoint( MAP_ICON1, "", FingerType.None );
				}
				break;
			case BUTTON_PLAY1: {
					GuideUIManager.ShowPoint( BUTTON_PLAY1, "", FingerType.None );
				}
				break;
			case SNIPER_LEVEL_START: {
					StepDone();
					// Runs after StepDone, so it comes after the GuideUIManager.Hide call made
					// there.
					GuideUIManager.ShowBox( 0 );
				}
				break;
			case SNIPER_TALK0: {
					GuideUIManager.ShowTalk( "敌人的狙击手会在远处进行攻击，最好选择远程武器进行应对。" );
					GameTools.GamePause( true );
				}
				break;
			case CHANGE_WEAPON: {
					GuideUIManager.ShowPoint( CHANGE_WEAPON, "点击按钮将武器换为狙击枪", FingerType.Scale );
					GameTools.GamePause( true );
				}
				break;
			case FIND_ENEMY: {
					GuideUIManager.ShowPoint( FIND_ENEMY, "移动准星到敌人身上", FingerType.Position );
				}
				break;
			case HIT_ENEMY: {
					GuideUIManager.ShowPoint( HIT_ENEMY, "点击按钮打开瞄准镜", FingerType.Scale );
					GameTools.GamePause( true );
				}
				break;
			case SNIPER_TALK: {
					GuideUIManager.ShowTalk( "开枪消灭敌人，攻击头部会造成更大伤害。" );
					GameTools.GamePause( true );
				}
				break;
			case SNIPER_SHOOT: {
					// Saves FINISH as the resume point and shows no prompt; the step stays active
					// until outside code calls StepDone.
					SystemManager.GetPlayerData().guideStep = FINISH;
					SystemManager.UpdatePlayerData();
					UmengManager.MarkEvent( "Guide_Step_3" );
				}
				break;
			case SNIPER_TALK1: {
					GuideUIManager.ShowTalk( "记住，根据不同情况选择不同的武器，现在消灭所有敌人吧。" );
					GameTools.GamePause( true );
				}
				break;
		}
	}
}
