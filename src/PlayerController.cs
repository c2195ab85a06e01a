/*
 * Drives the player character in a level: placement at a start point, moving between cover points
 * with a NavMeshAgent, animation states, grenades, weapon setup and touch aiming. Start picks the
 * first point without a hide type (or the target map's point), builds both weapons in InitWeapons
 * and initialises PlayerBody with player hp plus the armor bonus. ModelMove picks the neighbouring
 * point, steers the agent and starts a turn; Update checks arrival every frame, then turns touch
 * drags over objects tagged UIBG into gun rotation. Moves and throws block touch through
 * GameUIManager.UseTouch and re-enable it with a delayed Invoke.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public PlayerBody playerBody;
    public GameObject weaponModelParent;
    public GameObject handModelParent;

    public const int STATUS_NULL = 0;
    public const int STATUS_IDLE = 1;
    public const int STATUS_SQUAT = 2;
    public const int STATUS_MOVE = 3;
    public const int STATUS_GRENADE = 4;
    public const int STATUS_HIDE_LEFT = 5;
    public const int STATUS_HIDE_RIGHT = 6;
    public const int STATUS_SHOW = 7;
    public const int STATUS_RELOAD = 8;
    public const int STATUS_DIED = 9;
    public const int STATUS_HIT = 10;
    public const int STATUS_MISS = 11;

    private float sensitivityX = 2F;
    private float sensitivityY = 2F;
    private float minimumX = -80F;
    private float maximumX = 80F;
    private float minimumY = -80F;
    private float maximumY = 80F;
    private float rotationX = 0F;
    private float rotationY = 0F;
    /// <summary>
    /// Rotation from the previous frame; each drag is added to these, so aiming accumulates across
    /// frames.
    /// </summary>
    private float rotationXtemp = 0F;
    private float rotationYtemp = 0F;
    private Quaternion originalRotation;
    /// <summary>
    /// Extra pitch offset set by Stun and decayed toward 0 every frame in Update.
    /// </summary>
    private float stunY;
    /// <summary>
    /// Collider hit under each of up to two touches, refreshed on every frame that has touches.
    /// </summary>
    private GameObject[] hoveredObjects = new GameObject[2];
    private const int TOUCH_MAX_COUNT = 2;
    /// <summary>
    /// Normalised touch position of the last applied drag, and the current one.
    /// </summary>
    private Vector2 controllerPositionTemp;
    private Vector2 controllerPositionNext;

    private Animator playerAnimator;
    private GameObject modelMesh;

    //Mine Object
    private GunHandler gunHandler;
    private GameObject gunsParent;

    /// <summary>
    /// Set in Awake; the last instance to awake is the one GetInstance returns.
    /// </summary>
    private static PlayerController instance;

    private Bomb grenade;

    //Audio
    public AudioClip SoundFootstep;
    public AudioClip SoundGrenade;

    /// <summary>
    /// Move 2016.6.22
    /// </summary>
    private NavMeshAgent agent;

    private bool isModelMove=false;
    /// <summary>
    /// Enables the eased turn toward the next point that IsArrivedDestination performs.
    /// </summary>
    private bool isModelTurn;

    private float markTime;
    private Quaternion markRotation;

    /// <summary>
    /// Index of the current point in EnemyManager's playerPoints; GetPoint moves it by one.
    /// </summary>
    private int moveIndex;
    private Destination destinationPoint;
    private GameObject tempObject;
    private Ray ray;
    private RaycastHit hit;
    private int markIndex;
    private Touch touch;

    /// <summary>
    /// 测试实例化
    /// </summary>
    private int testIndex = 0;

    void Awake()
    {
        instance = this;

        gunHandler = GameTools.GetComponent<GunHandler>(this.gameObject, "GunHandler");
        playerAnimator = transform.FindChild("Model").GetComponent<Animator>();
        modelMesh = transform.FindChild("Model/zhujiao").gameObject;
        gunsParent = transform.FindChild("GunHandler/Guns").gameObject;

        agent = GetComponent<NavMeshAgent>();
    }

    void Start()
    {
        switch (GameConst.mapType) {
            case MapType.General:
            case MapType.Try:
            case MapType.Sniper:
            case MapType.Elite:
                // The first point with no hide type becomes the start; later points are reached
                // through ModelMove.
                for (int i = 0; i < EnemyManager.GetInstance().playerPoints.Count; i++)
                {
                    if (EnemyManager.GetInstance().playerPoints[i].hideType == HideType.None)
                    {
                        destinationPoint = EnemyManager.GetInstance().playerPoints[i];

                        // At the start of the guide the arrow is hidden instead of pointing at the
                        // next point.
                        if (SystemManager.GetPlayerData().guideStep == GuideManager.TALK_START)
                        {
                            PlayerManager.GetInstance().GuideHideArrow();
                        }
                        else
                        {
                            PlayerManager.GetInstance().UpdateArrowView(destinationPoint);
                        }

                        moveIndex = i;
                        break;
                    }
                }

                // With a single point there is nowhere to move, so the arrow is hidden.
                if (EnemyManager.GetInstance().playerPoints.Count == 1) {
                    PlayerManager.GetInstance().GuideHideArrow();
                }

                break;
            case MapType.Target:
                destinationPoint = TargetManager.GetPlayerPoint();
            break;
        }

        // Only the map types handled above provide a start point for destinationPoint.
        transform.position = destinationPoint.transform.position;
        transform.rotation = destinationPoint.transform.rotation;

        // Base aim rotation; Update multiplies the drag rotations onto it every frame.
        originalRotation = gunHandler.transform.localRotation;

        ShowModel();
        InitWeapons();
        // Gun models start hidden until SetGunsActive turns them on.
        gunsParent.SetActive(false);

        // Maximum hp is the player's stored hp plus the equipped armor's addHp.
        playerBody.Init(SystemManager.GetPlayerData().hp + EquipmentManager.GetArmor().addHp, OnDied);
    }

    public static PlayerController GetInstance()
    {
        return instance;
    }

    private void OnDied()
    {

        Debug.LogWarning("Game over");

        // The agent is switched off so the body stops navigating before the death animation plays.
        agent.enabled = false;

        PlayerManager.GetInstance().Died();

        PlayAnimation(STATUS_DIED);

        GameUIManager.GetInstance().GameFinish(false);
    }


    public GunHandler GetGunHandler()
    {
        return gunHandler;
    }

    public Destination GetDestination()
    {
        return destinationPoint;
    }

    public void SetGunsActive(bool isActive)
    {
        gunsParent.SetActive(isActive);
    }

    /// <summary>
    /// 角色动作
    /// </summary>
    /// <param name="status"></param>
    private void PlayAnimation(int status)
    {
        // Grenade and reload are one-shot triggers, skipped while the Status parameter equals
        // STATUS_MOVE; grenade always schedules the reset to STATUS_NULL 0.1 s later, even when
        // its trigger was skipped.
        if (status == STATUS_GRENADE)
        {
            if (playerAnimator.GetInteger("Status") != STATUS_MOVE)
                playerAnimator.SetTrigger("Grenade");
            Invoke("ChangeNullStatus", 0.1f);

        }
        else if (status == STATUS_RELOAD)
        {
            // Reload schedules the reset only when its trigger fired.
            if (playerAnimator.GetInteger("Status") != STATUS_MOVE)
            {
                playerAnimator.SetTrigger("Reload");
                Invoke("ChangeNullStatus", 0.1f);
            }
        }
        else
        {
            playerAnimator.SetInteger("Status", status);
        }

        // PlayerManager hears every requested status, including ones whose trigger was skipped.
        PlayerManager.UpdateStatus(status);
    }
    private void ChangeNullStatus()
    {
        PlayAnimation(STATUS_NULL);
    }


    private void InitWeapons()
    {
		// The main weapon is the trial weapon while a trial is running, otherwise the equipped
		// main weapon; the deputy weapon always comes from EquipmentManager.
		Equipment mainWeapon= TryWeaponManager.IsTry()?TryWeaponManager.GetWeapon():EquipmentManager.GetMainWeapon();
        // The prefab is loaded by modelName from Resources/Weapons, created under gunHandler and
        // then moved under the guns container.
        GameObject mainGunObject = GameTools.Create((GameObject)Resources.Load("Weapons/" + mainWeapon.modelName), gunHandler.gameObject);
        GameTools.SetParent(mainGunObject, gunsParent);
        GunNew mainGun = mainGunObject.GetComponent<GunNew>();
        mainGun.Damage = mainWeapon.damage;
        // Accuracy values are turned into spread by EquipmentManager.GetWeaponSpread.
        mainGun.SpreadMax = EquipmentManager.GetWeaponSpread(mainWeapon.accurateMax);
        mainGun.SpreadMin = EquipmentManager.GetWeaponSpread(mainWeapon.accurateMin);
        mainGun.SpreadDelayTime = mainWeapon.spreadDelayTime;
        mainGun.CriticalHit = mainWeapon.criticalHit;
        mainGun.ReloadTime = mainWeapon.reloadTime;
        mainGun.CreateRayHit();
        // useWeapons holds the main gun first and the deputy second; showWeapons below follows the
        // same order.
        gunHandler.useWeapons.Add(mainGun);

        Equipment deputyWeapon = EquipmentManager.GetDeputyWeapon();
        GameObject deputyGunObject = GameTools.Create((GameObject)Resources.Load("Weapons/" + deputyWeapon.modelName), gunHandler.gameObject);
        GameTools.SetParent(deputyGunObject, gunsParent);
        GunNew deputyGun = deputyGunObject.GetComponent<GunNew>();
        deputyGun.Damage = deputyWeapon.damage;
        deputyGun.SpreadMax = EquipmentManager.GetWeaponSpread(deputyWeapon.accurateMax);
        deputyGun.SpreadMin = EquipmentManager.GetWeaponSpread(deputyWeapon.accurateMin);
        deputyGun.SpreadDelayTime = deputyWeapon.spreadDelayTime;
        deputyGun.CriticalHit = deputyWeapon.criticalHit;
        deputyGun.ReloadTime = deputyWeapon.reloadTime;
        deputyGun.CreateRayHit();
        gunHandler.useWeapons.Add(deputyGun);


        // Display models come from Weapons(show) with the same model names and sit under
        // weaponModelParent, which ShowModel and HideModel switch on and off.
        GameObject showM =GameTools.Create((GameObject)Resources.Load("Weapons(show)/" + mainWeapon.modelName), weaponModelParent);
        GameObject showD =GameTools.Create((GameObject)Resources.Load("Weapons(show)/" + deputyWeapon.modelName), weaponModelParent);

        gunHandler.showWeapons.Add(showM);
        gunHandler.showWeapons.Add(showD);
    }

    public void Grenade(bool isSquat)
    {
        ShowModel();
        PlayAnimation(STATUS_GRENADE);
        PlaySound(SoundGrenade);
        CreateGrenade();
        // Touch stays blocked until UseTouch_Invoke runs, 1.5 s after CreateGrenade.
        GameUIManager.GetInstance().UseTouch(false);
    }

    private void CreateGrenade()
    {
        // The grenade is created in the hand and stays parented to it until MoveGrenade_Invoke
        // releases it 0.96 s later.
        grenade = GameTools.Create("Bullets/Grenade", handModelParent).GetComponent<Bomb>();

        Invoke("MoveGrenade_Invoke", 0.96f);
        Invoke("UseTouch_Invoke", 1.5f);
    }

    private void MoveGrenade_Invoke() {
        // The target is the point the current gun's ray emitter last hit, read at release time
        // rather than when the throw began.
        Vector3 target = GetGunHandler().GetCurrentGun().GetRayEmitter().GetHitInfo().point;

        Vector3 start = grenade.transform.position;

        // Unparented so the hand no longer carries it during flight.
        grenade.transform.parent = null;

        grenade.Init(start, target, 1500);
    }

    private void UseTouch_Invoke() {
        GameUIManager.GetInstance().UseTouch(true);
    }

    public void ModelMove(bool isLeft)
    {
        // Null when already at the end of playerPoints in that direction, in which case nothing
        // happens.
        Destination nextPoint = GetPoint(isLeft);

        if (nextPoint != null)
        {
            // Touch stays off until Stop_Invoke, 0.5 s after arrival.
            GameUIManager.GetInstance().UseTouch(false);

            PlayerManager.GetInstance().UpdateArrowView(nextPoint);

            destinationPoint = nextPoint;

            ShowModel();
            StartMove();

            LookAtPoint();
            
            PlayerManager.GetInstance().StopShoot();
        }
    }

    private void StartMove()
    {
        isModelMove = true;
        SetDestination(destinationPoint);

        PlayAnimation(STATUS_MOVE);

        // The footstep clip loops until StopSound runs on arrival.
        PlaySound(SoundFootstep);
    }

    private void LookAtPoint()
    {
        // One helper GameObject is created on first use and reused; its LookAt rotation is the
        // turn target.
        if (tempObject == null)
        {
            tempObject = new GameObject();
            tempObject.name = "PlayerLookAtPoint";
        }

        tempObject.transform.position = transform.position;
        tempObject.transform.LookAt(destinationPoint.transform);

        isModelTurn = true;
        markTime = Time.time;
        // The turn starts from the model's current rotation at this moment; IsArrivedDestination
        // interpolates from here.
        markRotation = playerAnimator.transform.rotation;
    }

    private Destination GetPoint(bool isLeft)
    {
        Destination point = null;

        // moveIndex changes through the pre-decrement or pre-increment, so a returned point is
        // always the new current index. Example: with 3 points and moveIndex 2, moving right
        // returns null while moving left returns index 1.
        if (isLeft && moveIndex>0)
        {
            point= EnemyManager.GetInstance().playerPoints[-- moveIndex];
        }

        if (!isLeft && moveIndex<EnemyManager.GetInstance().playerPoints.Count-1)
        {
            point=EnemyManager.GetInstance().playerPoints[++ moveIndex];
        }

        return point;
    }

    private void SetDestination(Destination destination) {
        // The agent is enabled before the destination is set, since OnDied switches it off.
        agent.enabled = true;
        agent.destination = destination.transform.position;
    }

    /// <summary>
    /// 到达目的地
    /// </summary>
    private void IsArrivedDestination()
    {
        // Arrival means within 0.1 units of the point; the model then snaps to the point's
        // rotation and takes the pose for its hideType: left, right, or squat otherwise.
        if (isModelMove && Vector3.Distance(transform.position, destinationPoint.transform.position) <= 0.1f)
        {
            isModelMove = false;
            playerAnimator.transform.rotation = destinationPoint.transform.rotation;

            if (destinationPoint.hideType==HideType.Left) {
                PlayAnimation(STATUS_HIDE_LEFT);
            } else if (destinationPoint.hideType == HideType.Right) {
                PlayAnimation(STATUS_HIDE_RIGHT);
            } else {
                PlayAnimation(STATUS_SQUAT);
            }

            StopSound();
            Invoke("Stop_Invoke", 0.5f);
        }

        if (isModelTurn)
        {
            // The lerp factor (Time.time - markTime) * 5 reaches 1 after 0.2 s, so the turn lasts
            // 0.2 s; for example 0.1 s in gives 0.5, halfway.
            playerAnimator.transform.rotation = Quaternion.Lerp(markRotation, tempObject.transform.rotation, (Time.time - markTime) * 5);

            if ((Time.time - markTime) * 5 >= 1)
            {
                isModelTurn = false;
            }
        }
    }

    private void Stop_Invoke() {
        GameUIManager.GetInstance().UseTouch(true);
    }

    public void Squat(bool isSquat, bool isReload)
    {
        if (isSquat)
        {
            ShowModel();
        }
        else
        {
            // Standing up snaps the model to the point's rotation and hides it 0.1 s later.
            if (destinationPoint != null)
            {
                playerAnimator.transform.rotation = destinationPoint.transform.rotation;
            }

            Invoke("HideModel", 0.1f);
        }

        // Squat with reload gives STATUS_RELOAD, squat alone STATUS_SQUAT, and standing
        // STATUS_IDLE whatever isReload is.
        int status = 0;

        if (isSquat)
        {
            if (isReload)
            {
                status = STATUS_RELOAD;
            }
            else
            {
                status = STATUS_SQUAT;
            }
        }
        else
        {
            status = STATUS_IDLE;
        }

        PlayAnimation(status);
    }

    public void PlayReloadAnimation()
    {
        PlayAnimation(STATUS_RELOAD);
    }

    private void ShowModel()
    {
        // ShowModel puts the body mesh on layer 0 and HideModel on layer 9, and both switch the
        // display weapons with it.
        modelMesh.layer = 0;
        weaponModelParent.SetActive(true);
    }

    private void HideModel()
    {
        modelMesh.layer = 9;
        weaponModelParent.SetActive(false);
    }

    private float ClampAngle(float angle, float min, float max)
    {
        // One wrap by 360 brings angles between -720 and 720 into the -360 to 360 range before
        // clamping; for example 370 becomes 10 and -370 becomes -10.
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }

    public void Stun(float val)
    {

        // Update then removes a twentieth of the offset each frame, so 10 becomes 9.5 on the next
        // frame.
        stunY = val;
    }

    public void PlaySound(AudioClip clip) {

        // The footstep clip loops as the AudioSource's main clip so StopSound can end it; any
        // other clip plays once through PlayOneShot.
        if(clip==SoundFootstep){
            audio.clip = clip;
            audio.loop = true;
            audio.Play();
        }else{
            audio.PlayOneShot(clip);
        }
    }

    private void StopSound()
        {
            audio.Stop();
    }

    private float GetSensitivity(float factor)
    {

        // Maps the stored sensitivity factor linearly: 0 gives 1, 0.5 gives 3 and 1 gives 5.
        return factor * 4 + 1;
    }


    void Update()
    {
        IsArrivedDestination();

        sensitivityX = GetSensitivity(SystemManager.GetPlayerData().sensitivity);
        // While the scope is shown, sensitivity drops to a fifth, for example 3 becomes 0.6.
        sensitivityX *= GameConst.isShowScope ? 0.2f : 1f;
        sensitivityY = sensitivityX;

        stunY += (0 - stunY) / 20f;

        int touchCount = Input.touchCount;

        // Only the first two touches are considered.
        if (touchCount > TOUCH_MAX_COUNT)
            touchCount = TOUCH_MAX_COUNT;

        // Hover results are cleared only when a touch exists; they are read only inside the loop
        // below.
        if (touchCount > 0) {
            hoveredObjects[0] = null;
            hoveredObjects[1] = null;
        }

        for (int i = 0; i < touchCount; i++) {
            // Each touch is raycast through UICamera's current camera; only touches over an object
            // tagged UIBG steer the aim.
            ray = UICamera.currentCamera.ScreenPointToRay(Input.GetTouch(i).position);
            if (Physics.Raycast(ray, out hit)){
                hoveredObjects[i] = hit.collider.gameObject;
            }

            if (hoveredObjects[i] != null && hoveredObjects[i].tag == "UIBG")
            {
                markIndex = i;

	            // When both touches hit the same UIBG object the first touch drives aiming, so
	            // touch 0 can be processed twice in one frame.
	            if (touchCount >= 2 && hoveredObjects [0] == hoveredObjects [1]) {
		            markIndex = 0;
	            }
                
                touch = Input.GetTouch(markIndex);
				
			    // Began or Stationary only re-anchors the reference point, so the next move is
			    // measured from here without rotating.
			    if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary) {
                    // Screen y is flipped before both axes are scaled by norX and norY.
                    controllerPositionNext = new Vector2(norX(touch.position.x), norY(Screen.height - touch.position.y));
                    controllerPositionTemp = controllerPositionNext;
                } else if(touch.phase == TouchPhase.Moved) {//是较慢的移动操作  
                    controllerPositionNext = new Vector2(norX(touch.position.x), norY(Screen.height - touch.position.y));
                    Vector2 diff = controllerPositionNext - controllerPositionTemp;

                    // diff is already normalised and is scaled again; at width 1920 a 100-pixel
                    // drag gives 15.625 after the first scaling and about 2.44 after the second.
                    // Negating yy undoes the earlier flip, so it keeps the sign of the raw
                    // screen-space vertical motion.
                    float xx = norX(diff.x);
                    float yy = -norY(diff.y);

                    // Moves under 0.05 normalised units are ignored and the reference point stays
                    // put, so slow drags build up until they pass the threshold.
                    if (Mathf.Sqrt(xx * xx + yy * yy) > 0.05f ) { 
                        // Added to the previous frame's value; for example xx 2.44 with
                        // sensitivity 3 adds about 7.3 degrees of yaw.
                        rotationX = rotationXtemp + xx * sensitivityX;
                        rotationY = rotationYtemp + yy * sensitivityY;

                        controllerPositionTemp = controllerPositionNext;

                        // Aiming ends the guide's aim steps (6 and 38).
                        if (GuideManager.GetStep() == GuideManager.AIM || GuideManager.GetStep() == GuideManager.FIND_ENEMY)
                        {
                            GuideManager.StepDone();
                        }
                    }
                }       
            }
        }

        if (rotationX >= 360)
        {
            rotationX = 0;
            rotationXtemp = 0;
        }

        if (rotationX <= -360)
        {
            rotationX = 0;
            rotationXtemp = 0;
        }

        // Both angles are clamped to ±80 degrees every frame.
        rotationX = ClampAngle(rotationX, minimumX, maximumX);
        rotationY = ClampAngle(rotationY, minimumY, maximumY);

        Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
        // The stun offset is added to pitch after clamping, so it can push past the ±80 limit
        // until it decays.
        Quaternion yQuaternion = Quaternion.AngleAxis(rotationY + stunY, Vector3.left);

        // Yaw about up, then pitch about left, both applied on top of the gun handler's starting
        // local rotation.
        gunHandler.transform.localRotation = originalRotation * xQuaternion *  yQuaternion;

        // Kept as the base for the next frame's drag.
        rotationXtemp = rotationX;
        rotationYtemp = rotationY;
    }

    private float norX(float x) {
        return x * 300 / Screen.width;
    }

    private float norY(float y) {
        // 300 * Screen.height / Screen.width is integer division; at 1920×1080 it gives 168, so
        // norY(y) is y * 168 / 1080, close to the y * 300 / 1920 that norX would give.
        return y * (300 * Screen.height / Screen.width) / Screen.height;
    }
}
