/*
 * Drives the in-game HUD. Awake looks up its buttons, labels, sprites and animators by child path.
 * It then wires the button clicks, and the shoot trigger's long-press and release, to handlers
 * that forward to PlayerManager or PropManager, and subscribes to HP and player-data events. Most
 * handlers first check GameUIManager.IsCanTouch, some also check the reload flag, and several
 * complete the current guide step when it matches. Other game code calls the public methods to
 * refresh bullets, time, scope, front sight and arrows. Update animates heals and grows the shoot
 * time that drives the front-sight animator.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelGame : MonoBehaviour
{
    /// <summary>
    /// Length of the single hit flash used when HP is above 0.2. Low HP instead gets a 0.6 second
    /// looping flash.
    /// </summary>
    private const float HIT_VIEW_DURATION = 0.3f;

    /// <summary>
    /// Names of the front sight's children. Their order fills spriteAllFrontSight index by index,
    /// so this list must not hold more than that array's four slots.
    /// </summary>
    private string[] allFrontSight = { "SpriteUp", "SpriteDown", "SpriteLeft", "SpriteRight" };
    private UISprite[] spriteAllFrontSight = new UISprite[4];

    [HideInInspector]
    public GameObject itemKillCountParent;
    private UIButton buttonPause;
    private UIButton buttonReload;
    private UIButton buttonWeapon;
    private UIButton buttonSquat;
    private UIButton buttonBlood;
    private UIButton buttonSupport;
    private UIButton buttonGrenade;
    private UIButton buttonLeft;
    private UIButton buttonRight;
    private UISprite spriteBloodGem;
    private UISprite spriteSupportGem;
    private UISprite spriteGrenadeGem;
    private UIEventTrigger eventShoot;
    private UISprite spriteScope;
    private UISprite spriteFrontSight;
    private UISprite spriteFrontSightCircle;
    private UISprite spriteAim;
    private UISprite spriteRight;
    private TweenAlpha tweenHitView;
    private UISlider sliderHP;
    private UITexture textureMainWeapon;
    private UITexture textureDeputyWeapon;
    private UILabel labelBulletCount;
    private UILabel labelBloodCount;
    private UILabel labelSupportCount;
    private UILabel labelGrenadeCount;
    private UILabel labelTime;
    private UILabel labelNoBullets;
    private UILabel labelWave;
    private UILabel labelWaveEndless;
    private PropTimeDelay delayBlood;
    private PropTimeDelay delaySupport;
    private PropTimeDelay delayGrenade;
    private Animator frontSightAnimator;
    private Animator frontSightHitAnimator;
    /// <summary>
    /// isShoot stays true while the front-sight status is 1. isMarked and timeMark record when that
    /// shooting run began, and Update measures shootTime from that moment.
    /// </summary>
    private bool isShoot;
    private bool isMarked;
    private float timeMark;
    /// <summary>
    /// Number of hit overlays alive right now. CreateHitView raises it, and each overlay's finish
    /// callback lowers it.
    /// </summary>
    private int itemHitViewCount;
    /// <summary>
    /// Heal animation state. While isUpdateHP is set, Update moves the slider from markValue toward
    /// targetValue over half a second, starting at markTime.
    /// </summary>
    private bool isUpdateHP;
    private float targetValue;
    private float markValue;
    private float markTime;
    /// <summary>
    /// False shows the main weapon in the main texture. True swaps the two textures. It flips on
    /// each press of the weapon button.
    /// </summary>
    private bool isChangeWeapon;
    private int minute;
    private int second;

    private void Awake()
    {
        itemKillCountParent = transform.FindChild("ItemKillCountParent").gameObject;
        buttonPause = transform.FindChild("Button_Pause").GetComponent<UIButton>();
        buttonReload = transform.FindChild("Button_Reload").GetComponent<UIButton>();
        buttonWeapon = transform.FindChild("Button_Weapon").GetComponent<UIButton>();
        buttonSquat = transform.FindChild("Button_Squat").GetComponent<UIButton>();
        buttonBlood = transform.FindChild("Button_Blood").GetComponent<UIButton>();
        buttonSupport = transform.FindChild("Button_Support").GetComponent<UIButton>();
        buttonGrenade = transform.FindChild("Button_Grenade").GetComponent<UIButton>();
        buttonLeft = transform.FindChild("Button_Left").GetComponent<UIButton>();
        buttonRight = transform.FindChild("Button_Right").GetComponent<UIButton>();
        eventShoot = transform.FindChild("Button_Shoot").GetComponent<UIEventTrigger>();
        sliderHP = transform.FindChild("Slider_HP").GetComponent<UISlider>();
        spriteScope = transform.FindChild("Sprite_Scope").GetComponent<UISprite>();
        spriteFrontSight = transform.FindChild("Sprite_FrontSight").GetComponent<UISprite>();
        spriteFrontSightCircle = transform.FindChild("Sprite_FrontSight(Circle)").GetComponent<UISprite>();
        tweenHitView = transform.FindChild("Sprite_HitView").GetComponent<TweenAlpha>();
        // The front-sight animator sits on the same object as spriteFrontSight.
        // FrontSightAnimation checks it for null before use.
        frontSightAnimator = spriteFrontSight.GetComponent<Animator>();
        frontSightHitAnimator = transform.FindChild("Sprite_FrontSight(Hit)").GetComponent<Animator>();

        for (int i = 0; i < allFrontSight.Length; i++)
        {
            spriteAllFrontSight[i] = spriteFrontSight.transform.FindChild(allFrontSight[i]).GetComponent<UISprite>();
        }

        spriteAim = transform.FindChild("AimPressChecker").GetComponent<UISprite>();
        textureMainWeapon = transform.FindChild("Button_Weapon/Texture_Main").GetComponent<UITexture>();
        textureDeputyWeapon = transform.FindChild("Button_Weapon/Texture_Deputy").GetComponent<UITexture>();
        labelBulletCount = transform.FindChild("Label_BulletCount").GetComponent<UILabel>();
        labelBloodCount = buttonBlood.transform.FindChild("Label_Count").GetComponent<UILabel>();
        labelSupportCount = buttonSupport.transform.FindChild("Label_Count").GetComponent<UILabel>();
        labelGrenadeCount = buttonGrenade.transform.FindChild("Label_Count").GetComponent<UILabel>();
        spriteBloodGem = buttonBlood.transform.FindChild("Sprite_Gem").GetComponent<UISprite>();
        spriteSupportGem = buttonSupport.transform.FindChild("Sprite_Gem").GetComponent<UISprite>();
        spriteGrenadeGem = buttonGrenade.transform.FindChild("Sprite_Gem").GetComponent<UISprite>();
        labelTime = transform.FindChild("Label_Time").GetComponent<UILabel>();
        labelNoBullets = transform.FindChild("Label_NoBullets").GetComponent<UILabel>();
        labelWave = transform.FindChild("Label_Wave").GetComponent<UILabel>();
        labelWaveEndless = transform.FindChild("Label_Wave_Endless").GetComponent<UILabel>();

        // Each prop button has a Sprite_CD cooldown overlay. PropUsed starts the matching one.
        delayBlood = GameTools.GetComponent<PropTimeDelay>(buttonBlood.gameObject, "Sprite_CD");
        delaySupport = GameTools.GetComponent<PropTimeDelay>(buttonSupport.gameObject, "Sprite_CD");
        delayGrenade = GameTools.GetComponent<PropTimeDelay>(buttonGrenade.gameObject, "Sprite_CD");

        EventDelegate.Add(buttonPause.onClick, OnButtonPause);
        EventDelegate.Add(buttonReload.onClick, OnButtonReload);
        EventDelegate.Add(buttonWeapon.onClick, OnButtonWeapon);
        EventDelegate.Add(buttonSquat.onClick, OnButtonSquat);
        EventDelegate.Add(buttonBlood.onClick, OnButtonBlood);
        EventDelegate.Add(buttonSupport.onClick, OnButtonSupport);
        EventDelegate.Add(buttonGrenade.onClick, OnButtonGrenade);
        EventDelegate.Add(buttonLeft.onClick, OnButtonLeft);
        EventDelegate.Add(buttonRight.onClick, OnButtonRight);
        // Shooting starts on the trigger's long-press event and stops on its release.
        EventDelegate.Add(eventShoot.onLongPress, OnButtonShoot);
        EventDelegate.Add(eventShoot.onRelease, OnStopShoot);

        // When levelID is 32, UpdateHP is never subscribed. On that level the HP slider, its
        // colour, the low-HP audio and the hit flashes are not driven from here.
        if (GameConst.levelID != 32)
        {
            PlayerManager.GetInstance().onUpdateHP += UpdateHP;
        }

        // Prop counts refresh on every player-data update. OnDestroy removes this handler.
        SystemManager.GetInstance().onUpdatePlayerData += UpdatePropCount;

        // Sniper maps hide the three prop buttons, reload, weapon switch and the bullet count.
        if (GameConst.mapType == MapType.Sniper)
        {
            buttonBlood.gameObject.SetActive(false);
            buttonSupport.gameObject.SetActive(false);
            buttonGrenade.gameObject.SetActive(false);
            buttonReload.gameObject.SetActive(false);
            buttonWeapon.gameObject.SetActive(false);
            labelBulletCount.gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        SystemManager.GetInstance().onUpdatePlayerData -= UpdatePropCount;
    }

    private void Start()
    {
        // Puts the main weapon in the main slot, which matches isChangeWeapon starting as false.
        ShowWeapon(false);
        UpdatePropCount();

        // On sniper maps with gun index 1, the player switches weapon as soon as the HUD starts.
        if (GameConst.mapType == MapType.Sniper && GameConst.sniperLevelGunIndex == 1)
        {
            PlayerManager.GetInstance().SwitchWeapon();
        }

        // The numbered wave label shows on non-sniper levels other than 0. Level 0 shows only the
        // endless label. A sniper level with a nonzero ID shows neither label.
        if (GameConst.mapType != MapType.Sniper && GameConst.levelID != 0)
        {
            labelWave.gameObject.SetActive(true);
        }
        else
        {
            labelWave.gameObject.SetActive(false);
        }

        if (GameConst.levelID == 0)
        {
            labelWaveEndless.gameObject.SetActive(true);
        }
        else
        {
            labelWaveEndless.gameObject.SetActive(false);
        }
    }

    private void CreateHitView()
    {
        // The overlay goes under the effects panel. It gets OnItemHitViewFinish so the live count
        // drops when the overlay ends.
        ItemHitView itemHitView = (ItemHitView)UIManager.GetInstance().LoadItem("ItemHiView", GameUIManager.panelEffects);
        itemHitView.Init(OnItemHitViewFinish);
        itemHitViewCount++;
    }

    private void OnItemHitViewFinish()
    {
        itemHitViewCount--;
    }

    /// <summary>
    /// 更新血量视图
    /// </summary>
    private void UpdateHP(float ratio, bool isHit)
    {
        // Hits set the slider at once and end a running heal animation, and at most five hit
        // overlays exist at the same time; heals animate in Update instead.
        if (isHit)
        {
            isUpdateHP = false;
            sliderHP.value = ratio;

            if (itemHitViewCount < 5)
            {
                CreateHitView();
            }
        }
        else
        {
            // A heal that arrives while an earlier heal animation is still running moves that
            // animation's target.
            if (!isUpdateHP)
            {
                isUpdateHP = true;
                markTime = Time.time;
                markValue = sliderHP.value;
                buttonBlood.audio.Play();
            }
            targetValue = ratio;
        }

        // Examples: a ratio of 0.15 turns the bar red, 0.5 turns it yellow and 0.7 turns it green.
        // A ratio of 0 or less leaves the colour as it was.
        if (ratio > 0 && ratio <= 0.2f)
        {
            sliderHP.foregroundWidget.color = Color.red;
        }
        else if (ratio > 0.2f && ratio <= 0.6f)
        {
            sliderHP.foregroundWidget.color = Color.yellow;
        }
        else if (ratio > 0.6f)
        {
            sliderHP.foregroundWidget.color = Color.green;
        }

        // This part runs for heals as well as hits. A ratio of exactly 0 enters neither branch, so
        // the audio and flash stay as they were.
        if (ratio > 0 && ratio <= 0.2f)
        {
            // The isPlaying check stops further low-HP hits from restarting the warning audio and
            // the looping flash each time.
            if (!sliderHP.audio.isPlaying)
            {
                PlayHPAudio(true);

                if (!tweenHitView.enabled)
                {
                    tweenHitView.enabled = true;
                }

                tweenHitView.duration = 0.6f;
                tweenHitView.style = UITweener.Style.Loop;
                tweenHitView.ResetToBeginning();
            }
        }
        else if (ratio > 0.2f)
        {
            // Rising back above 0.2 stops the warning audio. The flash then switches from looping
            // to a single 0.3 second pass.
            if (sliderHP.audio.isPlaying)
            {
                PlayHPAudio(false);
            }

            if (!tweenHitView.enabled)
            {
                tweenHitView.enabled = true;
            }

            tweenHitView.duration = HIT_VIEW_DURATION;
            tweenHitView.style = UITweener.Style.Once;
            tweenHitView.ResetToBeginning();
        }
    }

    public void PlayHPAudio(bool isPlay)
    {
        if (isPlay)
        {
            sliderHP.audio.Play();
        }
        else
        {
            sliderHP.audio.Stop();
        }
    }

    /// <summary>
    /// 更新子弹数
    /// </summary>
    public void UpdateBulletCount(string count)
    {
        labelBulletCount.text = count;
    }

    private void UpdatePropCount()
    {
        // Unity's == null is true for destroyed objects, so a player-data event that arrives after
        // teardown returns here.
        if (labelBloodCount == null || labelBloodCount.gameObject == null)
        {
            return;
        }

        // Props are read by fixed index: 0 for blood, 1 for support and 2 for grenade, so the list
        // needs at least three entries. A count of 0 hides the number and shows the gem sprite
        // instead.
        List<Equipment> propEquipments = SystemManager.GetPlayerData().props;

        if (propEquipments[0].count > 0)
        {
            labelBloodCount.gameObject.SetActive(true);
            spriteBloodGem.gameObject.SetActive(false);
            labelBloodCount.text = propEquipments[0].count.ToString();
        }
        else
        {
            labelBloodCount.gameObject.SetActive(false);
            spriteBloodGem.gameObject.SetActive(true);
        }

        if (propEquipments[1].count > 0)
        {
            labelSupportCount.gameObject.SetActive(true);
            spriteSupportGem.gameObject.SetActive(false);
            labelSupportCount.text = propEquipments[1].count.ToString();
        }
        else
        {
            labelSupportCount.gameObject.SetActive(false);
            spriteSupportGem.gameObject.SetActive(true);
        }

        if (propEquipments[2].count > 0)
        {
            labelGrenadeCount.gameObject.SetActive(true);
            spriteGrenadeGem.gameObject.SetActive(false);
            labelGrenadeCount.text = propEquipments[2].count.ToString();
        }
        else
        {
            labelGrenadeCount.gameObject.SetActive(false);
            spriteGrenadeGem.gameObject.SetActive(true);
        }
    }

    private void UpdateWeapon()
    {
        isChangeWeapon = !isChangeWeapon;
        ShowWeapon(isChangeWeapon);
    }

    /// <summary>
    /// 更新时间
    /// </summary>
    public void UpdateTime(int time)
    {
        // Example: 125 gives minute 2 and second 5, shown as "02 : 05". Values under 10 get a
        // leading zero, and 100 minutes or more print in full.
        minute = time / 60;
        second = time % 60;
        time = GameTools.String2Int(time.ToString("F0"));
        labelTime.text = (minute < 10 ? "0" + minute : minute.ToString()) + " : " + (second < 10 ? "0" + second : second.ToString());

        // Numbered levels show the wave as index over total, for example 3/10. Level 0 shows the
        // wave index alone.
        if (GameConst.mapType != MapType.Sniper && GameConst.levelID != 0)
        {
            labelWave.text = GameConst.waveIndex + "/" + GameConst.WaveCount;
        }
        else if (GameConst.levelID == 0)
        {
            labelWaveEndless.text = GameConst.waveIndex.ToString();
        }
    }

    private void ShowWeapon(bool isChange)
    {
        // The main slot uses the trial weapon while TryWeaponManager.IsTry() is true, otherwise
        // the equipped main weapon. The deputy always comes from EquipmentManager. isChange swaps
        // which texture each slot shows.
        Equipment main = TryWeaponManager.IsTry() ? TryWeaponManager.GetWeapon() : EquipmentManager.GetMainWeapon();
        Equipment deputy = EquipmentManager.GetDeputyWeapon();
        textureMainWeapon.mainTexture = ShowModelManager.GetTexture(isChange ? deputy : main);
        textureDeputyWeapon.mainTexture = ShowModelManager.GetTexture(isChange ? main : deputy);
    }

    /// <summary>
    /// 显示瞄准镜
    /// </summary>
    public void ShowScope(bool isShow)
    {
        // The global flag is also read by FrontSightHitAnimation, which skips the hit animation
        // while the scope is shown.
        GameConst.isShowScope = isShow;
        spriteScope.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// 显示准星
    /// </summary>
    public void ShowFrontSight(bool isShow)
    {
        spriteFrontSight.gameObject.SetActive(isShow);
    }

    public void ShowFrontSightCircle(bool isShow)
    {
        spriteFrontSightCircle.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// 准星颜色
    /// </summary>
    public void FrontSightColor(bool isSightEnemy)
    {
        // The outer sight, its circle and all four arms get the same colour: red while an enemy is
        // sighted, white otherwise.
        spriteFrontSight.color = isSightEnemy ? Color.red : Color.white;
        spriteFrontSightCircle.color = isSightEnemy ? Color.red : Color.white;

        for (int i = 0; i < spriteAllFrontSight.Length; i++)
        {
            spriteAllFrontSight[i].color = isSightEnemy ? Color.red : Color.white;
        }
    }

    /// <summary>
    /// 准星动画
    /// </summary>
    public void FrontSightAnimation(int status)
    {
        // Status 1 means shooting. The first call with 1 stamps timeMark, and later calls with 1
        // keep it, so shootTime keeps growing. Any other status clears the mark and resets
        // GameConst.shootTime to 0.
        isShoot = (status == 1);

        if (isShoot)
        {
            if (!isMarked)
            {
                isMarked = true;
                timeMark = Time.time;
            }
        }
        else
        {
            isMarked = false;
            GameConst.shootTime = 0;
        }

        if (frontSightAnimator != null)
        {
            frontSightAnimator.SetInteger("Status", status);
        }
    }

    /// <summary>
    /// 准星受击
    /// </summary>
    public void FrontSightHitAnimation()
    {
        // The hit animation is skipped while the scope is shown.
        if (frontSightHitAnimator != null && !GameConst.isShowScope)
        {
            frontSightHitAnimator.SetTrigger("Hit");
        }
    }

    /// <summary>
    /// 隐藏转身按钮
    /// </summary>
    public void HideArrow(bool isLeft)
    {
        // When isLeft is true the left arrow hides and the right one shows, and false does the
        // reverse. Afterwards exactly one arrow is visible.
        buttonLeft.gameObject.SetActive(!isLeft);
        buttonRight.gameObject.SetActive(isLeft);
    }

    public void ShowAllArrow()
    {
        buttonLeft.gameObject.SetActive(true);
        buttonRight.gameObject.SetActive(true);
    }

    public void HideAllArrow()
    {
        buttonLeft.gameObject.SetActive(false);
        buttonRight.gameObject.SetActive(false);
    }

    public void ShowNoBullets(bool isShow)
    {
        labelNoBullets.gameObject.SetActive(isShow);
    }

    public UISprite GetSpriteShoot()
    {
        return eventShoot.GetComponent<UISprite>();
    }

    public UISprite GetSpriteAim()
    {
        // Calling this also activates the aim press checker, not only returns it.
        spriteAim.gameObject.SetActive(true);
        return spriteAim;
    }

    public UISprite GetSpriteSquat()
    {
        return buttonSquat.GetComponent<UISprite>();
    }

    public UISprite GetSpriteGrenade()
    {
        return buttonGrenade.GetComponent<UISprite>();
    }

    public UISprite GetSpriteBlood()
    {
        return buttonBlood.GetComponent<UISprite>();
    }

    public UISprite GetSpriteLeft()
    {
        return buttonLeft.GetComponent<UISprite>();
    }

    public UISprite GetSpriteRight()
    {
        return buttonRight.GetComponent<UISprite>();
    }

    public UISprite GetSpriteArrow()
    {
        // Item_Right is found on the first call and cached for later calls.
        if (spriteRight == null)
        {
            spriteRight = GameTools.GetComponent<UISprite>(gameObject, "Item_Right");
        }

        return spriteRight.GetComponent<UISprite>();
    }

    public UISprite GetSpriteSupport()
    {
        return buttonSupport.GetComponent<UISprite>();
    }

    public UISprite GetChangeWeapon()
    {
        return buttonWeapon.GetComponent<UISprite>();
    }

    public UISprite GetSpriteReload()
    {
        return buttonReload.GetComponent<UISprite>();
    }

    public UILabel GetLabelBulletCount()
    {
        return labelBulletCount.GetComponent<UILabel>();
    }

    public UISprite GetSpritePause()
    {
        return buttonPause.GetComponent<UISprite>();
    }

    private void OnButtonPause()
    {
        if (GameUIManager.GetInstance().IsCanTouch())
        {
            GameUIManager.GetInstance().ShowPausePanel(true);
        }
    }

    private void OnButtonReload()
    {
        // A press while a reload is running is ignored.
        if (!GameConst.isReloading)
        {
            PlayerManager.GetInstance().Reload();
        }
    }

    private void OnButtonShoot()
    {
        // A shot needs touch to be allowed, no reload running and a still camera. A shot that
        // passes these checks completes any of the SHOOT, HIT_ENEMY or SNIPER_SHOOT guide steps.
        if (GameUIManager.GetInstance().IsCanTouch() && !GameConst.isReloading && !PlayerManager.IsCameraMoving())
        {
            PlayerManager.GetInstance().Shoot();

            if (GuideManager.GetStep() == GuideManager.SHOOT ||
                GuideManager.GetStep() == GuideManager.HIT_ENEMY ||
                GuideManager.GetStep() == GuideManager.SNIPER_SHOOT)
            {
                GuideManager.StepDone();
            }
        }
    }

    private void OnStopShoot()
    {
        // Unlike shooting, stopping does not check whether the camera is moving.
        if (GameUIManager.GetInstance().IsCanTouch() && !GameConst.isReloading)
        {
            PlayerManager.GetInstance().StopShoot();
        }
    }

    private void OnButtonWeapon()
    {
        if (GameUIManager.GetInstance().IsCanTouch())
        {
            // The player switches weapon first, then the HUD flips which weapon texture sits in
            // the main slot.
            PlayerManager.GetInstance().SwitchWeapon();
            UpdateWeapon();

            if (GuideManager.GetStep() == GuideManager.CHANGE_WEAPON)
            {
                GuideManager.StepDone();
            }
        }
    }

    private void OnButtonSquat()
    {
        // Squatting is blocked during the SHOOT guide step, as well as during reloads and camera
        // moves.
        if (GameUIManager.GetInstance().IsCanTouch() && !GameConst.isReloading && !PlayerManager.IsCameraMoving() && GuideManager.GetStep() != GuideManager.SHOOT)
        {
            PlayerManager.GetInstance().Squat(false);

            if (GuideManager.GetStep() == GuideManager.SQUAT)
            {
                GuideManager.StepDone();
            }
        }
    }

    private void OnButtonLeft()
    {
        if (GameUIManager.GetInstance().IsCanTouch())
        {
            // Move(true) moves left and Move(false) moves right. Only the right arrow completes
            // the ARROW guide step.
            PlayerManager.GetInstance().Move(true);
        }
    }

    private void OnButtonRight()
    {
        if (GameUIManager.GetInstance().IsCanTouch())
        {
            PlayerManager.GetInstance().Move(false);

            if (GuideManager.GetStep() == GuideManager.ARROW)
            {
                GuideManager.StepDone();
            }
        }
    }

    private void OnButtonBlood()
    {
        // Blood can't be used at full HP but on guide step 14; the blood effect plays at once,
        // without waiting for the prop callback.
        if (GameUIManager.GetInstance().IsCanTouch() && (!PlayerManager.IsHPFull() || GuideManager.GetStep() == GuideManager.BLOOD))
        {
            // PropUsed is passed as the callback that starts the blood cooldown overlay.
            PropManager.UsePropIngame(PropIndex.Blood, PropUsed);
            PlayerManager.CreateBloodEffect();

            if (GuideManager.GetStep() == GuideManager.BLOOD)
            {
                GuideManager.StepDone();
            }
        }
    }

    private void OnButtonGrenade()
    {
        if (GameUIManager.GetInstance().IsCanTouch())
        {
            // Grenade and support have no HP check. They go through whenever touch is allowed.
            PropManager.UsePropIngame(PropIndex.Grenade, PropUsed);

            if (GuideManager.GetStep() == GuideManager.GRENADE)
            {
                GuideManager.StepDone();
            }
        }
    }

    private void OnButtonSupport()
    {
        if (GameUIManager.GetInstance().IsCanTouch())
        {
            PropManager.UsePropIngame(PropIndex.Support, PropUsed);

            if (GuideManager.GetStep() == GuideManager.SUPPORT)
            {
                GuideManager.StepDone();
            }
        }
    }

    private void PropUsed(Equipment prop)
    {
        // Starts the cooldown overlay of the button that matches prop.index, using the prop's
        // CDTime. Any other index does nothing.
        switch (prop.index)
        {
            case (int)PropIndex.Blood:
                delayBlood.StartTime(prop.CDTime);
                break;
            case (int)PropIndex.Support:
                delaySupport.StartTime(prop.CDTime);
                break;
            case (int)PropIndex.Grenade:
                delayGrenade.StartTime(prop.CDTime);
                break;
        }
    }

    private void Update()
    {
        if (isUpdateHP)
        {
            // The factor reaches 1 after 0.5 s. For example, healing from 0.4 toward 0.8, 0.25 s
            // in gives 0.6. Mathf.Lerp clamps the factor, so the last frame lands exactly on
            // targetValue before the flag clears.
            sliderHP.value = Mathf.Lerp(markValue, targetValue, (Time.time - markTime) * 2);

            if ((Time.time - markTime) * 2 >= 1)
            {
                isUpdateHP = false;
            }
        }

        if (isShoot)
        {
            // Shoot time is capped at 1 second, so the animator's Value runs from 0.3 to 1.3.
            GameConst.shootTime = Time.time - timeMark;

            if (GameConst.shootTime > 1)
            {
                GameConst.shootTime = 1;
            }

            frontSightAnimator.SetFloat("Value", GameConst.shootTime + 0.3f);
        }

        #region 测试代码

        // The keys call the same handlers as the HUD buttons, so the same touch and reload checks
        // apply. Holding Space fires on every frame it is held, and releasing it stops shooting.
        if (Input.GetKey(KeyCode.Space))
        {
            OnButtonShoot();
        }

        if (Input.GetKeyUp(KeyCode.Space))
        {
            OnStopShoot();
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            OnButtonLeft();
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            OnButtonRight();
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            OnButtonSupport();
        }

        if (Input.GetKeyDown(KeyCode.G))
        {
            OnButtonGrenade();
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            OnButtonSquat();
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            OnButtonReload();
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            OnButtonWeapon();
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            OnButtonBlood();
        }

        #endregion
    }
}
