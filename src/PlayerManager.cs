/*
 * Acts as a scene singleton that sends player input and queries either to the soldier's
 * PlayerController or, when GameConst.levelID is 32, to the TankController; both controllers come
 * from the child named Player. Awake stores the instance and looks up both controllers and the
 * camera controller, so the static helpers that read instance need Awake to have run first. The
 * isSquat flag is the shared stance state. Squat toggles it and moves the camera, and Shoot, Move,
 * Grenade, SwitchWeapon, ReloadStart, AddHP and Died check it before acting. HP changes reach
 * listeners as a ratio through onUpdateHP.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public delegate void OnUpdateHP(float ratio, bool isHit);
    public delegate void OnUpdateStatus(int status);

    public const int STATUS_IDLE = PlayerController.STATUS_IDLE;
    public const int STATUS_MOVE = PlayerController.STATUS_MOVE;
    public const int STATUS_SQUAT = PlayerController.STATUS_SQUAT;
    public const int STATUS_SQUAT_MOVE = 12;
    public const int STATUS_OPENDOOR = 13;
    public const int STATUS_SNIPE = 14;

    private PlayerController playerController;
    private TankController tankController;
    private CameraController cameraController;
    /// <summary>
    /// Starts true. Shoot fires only while it is false, so the first Shoot while it is true calls
    /// Squat to flip it instead of firing.
    /// </summary>
    private bool isSquat = true;
    private static bool isReloading;

    public OnUpdateHP onUpdateHP;
    public static OnUpdateStatus onUpdateStatus;

    private bool isDied;

    private static PlayerManager instance;

    public static PlayerManager GetInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
        InitPlayer();
        InitCamera();
    }

    private void InitCamera()
    {
        // Resolved once in Awake by hierarchy path, so the camera must sit at
        // Player/GunHandler/Camera under this object.
        cameraController = transform.FindChild("Player/GunHandler/Camera").GetComponent<CameraController>();
    }

    public Camera GetMyCamera()
    {
        return cameraController.GetPlayerCamera();
    }

    public CameraController GetCameraController()
    {
        return cameraController;
    }

    public Vector3 CameraCenter()
    {
        // Shifting right by 1 halves each size, so on a 1920x1080 screen pixel (960, 540) is
        // converted to world space at depth 0 from the camera.
        return GetMyCamera().ScreenToWorldPoint(new Vector3(Screen.width >> 1, Screen.height >> 1, 0));
    }

    private void InitPlayer()
    {
        playerController = GameTools.GetComponent<PlayerController>(gameObject, "Player");
        tankController = GameTools.GetComponent<TankController>(gameObject, "Player");
    }

    public PlayerController GetPlayer()
    {
        return playerController;
    }

    public TankController GetTank()
    {
        return tankController;
    }

    public Transform GetBody()
    {
        // Level 32 sends body queries to the tank; every other level uses the soldier's
        // playerBody.
        if (GameConst.levelID == 32)
        {
            return GetTank().body.transform;
        }
        return GetPlayer().playerBody.transform;
    }

    public void Stun(float val)
    {
        if (GameConst.levelID == 32)
        {
            GetTank().Stun(val);
        }
        else
        {
            GetPlayer().Stun(val);
        }
    }

    /// <summary>
    /// For the soldier this reads the playerBody transform, while GetPosition reads the controller
    /// root; for the tank both return the tank root.
    /// </summary>
    public Vector3 GetBodyPosition()
    {
        if (GameConst.levelID == 32)
        {
            return tankController.transform.position;
        }
        return playerController.playerBody.transform.position;
    }

    public Vector3 GetPosition()
    {
        if (GameConst.levelID == 32)
        {
            return GetTank().transform.position;
        }
        return playerController.transform.position;
    }

    public static bool IsDied()
    {
        return instance.isDied;
    }

    public static void UpdateStatus(int status)
    {
        if (onUpdateStatus != null)
        {
            onUpdateStatus(status);
        }
    }

    public static bool IsCameraMoving()
    {
        return instance.cameraController.IsMoving();
    }

    /// <summary>
    /// The tank fires at once. For the soldier, a press while isSquat is true only flips into
    /// firing stance; once out of it, firing waits until the camera reports it has arrived.
    /// </summary>
    public void Shoot()
    {
        if (GameConst.levelID == 32)
        {
            GetTank().Shoot();
        }
        else if (isSquat)
        {
            Squat();
        }
        else
        {
            if (!cameraController.IsCameraArrived())
                return;

            GetPlayer().GetGunHandler().Shoot();
        }
    }

    public void StopShoot()
    {
        if(GameConst.levelID == 32)
        {
            GetTank().StopShoot();
        }
        else
        {
            GetPlayer().GetGunHandler().StopShoot();
        }
    }

    public void Support()
    {
        GetPlayer().GetGunHandler().Support();
    }

    public void Reload()
    {
        if (GetPlayer().GetGunHandler().IsBulletsFull())
            return;

        GetPlayer().GetGunHandler().Reload();
    }

    /// <summary>
    /// In firing stance, Squat(true) returns to cover and passes the reload flag to the controller;
    /// already in cover, only the reload animation plays.
    /// </summary>
    public void ReloadStart()
    {
        if (isSquat == false)
            Squat(true);
        else
            GetPlayer().PlayReloadAnimation();
    }

    public void SwitchWeapon()
    {
        GetPlayer().GetGunHandler().SwitchGun();
        if (isSquat == false)
            Squat();
    }

    /// <summary>
    /// Flips the stance, moves the camera to match and informs the controller. Entering cover
    /// (isSquat true) swaps the sight for the circle; leaving cover changes no sight UI here.
    /// </summary>
    public void Squat(bool isReload = false)
    {
        isSquat = !isSquat;
        cameraController.Move(isSquat);
        GetPlayer().Squat(isSquat, isReload);
        if(isSquat)
        {
            GameUIManager.GetPanelGame().ShowFrontSight(false);
            GameUIManager.GetPanelGame().ShowFrontSightCircle(true);
        }
    }

    /// <summary>
    /// Moving forces cover, but unlike Squat it only flips the flag and camera, without calling the
    /// controller's Squat or touching the sight UI.
    /// </summary>
    public void Move(bool isLeft)
    {
        GetPlayer().ModelMove(isLeft);
        if (isSquat == false)
        {
            isSquat = !isSquat;
            cameraController.Move(isSquat);
        }
    }

    /// <summary>
    /// Fire stops first. The controller gets the stance as it was before the throw, and the stance
    /// is then forced to cover the same way Move does it.
    /// </summary>
    public void Grenade()
    {
        GetInstance().StopShoot();
        GetPlayer().Grenade(isSquat);

        if (isSquat == false)
        {
            isSquat = !isSquat;
            cameraController.Move(isSquat);
        }
    }

    /// <summary>
    /// Setting isSquat to false before calling Squat makes the toggle land on true, so death always
    /// ends in cover with the circle sight shown, whatever the previous stance was.
    /// </summary>
    public void Died()
    {
        GameUIManager.GetInstance().UseTouch(false);
        isDied = true;
        isSquat = false;
        Squat(false);
    }

    /// <summary>
    /// 吃血包回血
    /// </summary>
    public void AddHP(float value)
    {
        if (isSquat == false)
            Squat();

        GetPlayer().playerBody.AddHP(value);
    }

    public float GetHP()
    {
        // The tank level reports 0 HP, so HP ratios built from this value are 0 there.
        if(GameConst.levelID == 32)
        {
            return 0;
        }
        return GetPlayer().playerBody.GetHP();
    }

    public static bool IsHPFull()
    {
        return instance.GetPlayer().playerBody.IsHPFull();
    }

    /// <summary>
    /// 更新人物自身的HP
    /// </summary>
    public void UpdatePlayerHP(float hp, bool isHit)
    {
        // Example: 75 HP left against a max of 150 in player data sends a ratio of 0.5.
        if(onUpdateHP != null)
        {
            onUpdateHP(hp / SystemManager.GetPlayerData().hp, isHit);
        }
    }

    /// <summary>
    /// 更新箭头方向
    /// </summary>
    public void UpdateArrowView(Destination destination)
    {
        // The first waypoint hides the arrow with true, the last hides it with false, and any
        // waypoint in between shows it. The list must not be empty, and a one-point list always
        // takes the first branch.
        System.Collections.Generic.List<Destination> points = EnemyManager.GetInstance().playerPoints;
        if(destination == points[0])
        {
            GameUIManager.GetInstance().HideArrow(true);
        }
        else if (destination == points[points.Count - 1])
        {
            GameUIManager.GetInstance().HideArrow(false);
        }
        else
        {
            GameUIManager.GetInstance().ShowArrow();
        }
    }

    public void GuideHideArrow()
    {
        GameUIManager.GetInstance().GuideHideArrow();
    }

    public void GrenadeHintSound()
    {
        GetPlayer().GetGunHandler().GrenadeHintSound();
    }

    public void BombHintSound()
    {
        GetPlayer().GetGunHandler().BombHintSound();
    }

    /// <summary>
    /// 播放角色声音
    /// </summary>
    public void PlaySound(AudioClip clip)
    {
        if(GameConst.levelID == 32)
        {
            GetTank().PlaySound(clip);
        }
        else
        {
            GetPlayer().PlaySound(clip);
        }
    }

    public static void CreateBloodEffect()
    {
        GameObject effect = GameTools.Create("Effects/JiaXue", instance.playerController.gameObject);
        Destroy(effect, 5);
    }
}
