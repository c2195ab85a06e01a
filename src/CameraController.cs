using UnityEngine;

/// <summary>
/// The player camera (Player/GunHandler/Camera). Move slides it between the cover height and the
/// aiming height; once it stands up it shows the guns and the sight, or the scope for a sniper
/// gun. Shake jolts it after an explosion.
/// </summary>
public class CameraController : MonoBehaviour
{
    private const float MOVE_TIME = 0.3f;
    private const float SHAKE_TIME = 0.5f;
    private const float SHAKE_RANGE = 0.1f;

    public Vector3 standPosition;
    public Vector3 squatPosition;

    private static CameraController instance;

    private Camera playerCamera;
    private bool isSquat = true;
    private bool isMoving;
    private float markTime;
    private Vector3 markPosition;
    private Vector3 basePosition;
    private float shakeEndTime;

    void Awake()
    {
        instance = this;
        playerCamera = GetComponent<Camera>();
        basePosition = squatPosition;
        transform.localPosition = basePosition;
    }

    public Camera GetPlayerCamera()
    {
        return playerCamera;
    }

    public bool IsMoving()
    {
        return isMoving;
    }

    /// <summary>
    /// True once the camera stands at the aiming height; only then may the player fire.
    /// </summary>
    public bool IsCameraArrived()
    {
        return !isSquat && !isMoving;
    }

    public void Move(bool isSquat)
    {
        this.isSquat = isSquat;
        isMoving = true;
        markTime = Time.unscaledTime;
        markPosition = basePosition;

        // Going into cover puts the guns, the scope and the aiming sight away at once.
        if (isSquat)
        {
            GameUIManager.GetPanelGame().ShowScope(false);
            GameUIManager.GetPanelGame().ShowFrontSight(false);
            PlayerController.GetInstance().SetGunsActive(false);
        }
    }

    /// <summary>
    /// On the guide's RPG step the blast is the tank's shell landing on the player, which moves
    /// the guide on to the medkit.
    /// </summary>
    public static void Shake()
    {
        instance.shakeEndTime = Time.time + SHAKE_TIME;
        if (GuideManager.GetStep() == GuideManager.RPG)
        {
            GuideManager.Guide();
        }
    }

    /// <summary>
    /// World point to NGUI coordinates: units of the UI root's height, origin at the screen centre.
    /// </summary>
    public Vector3 World2ScreenPoint(Vector3 worldPoint)
    {
        Vector3 point = playerCamera.WorldToScreenPoint(worldPoint);
        float scale = UIManager.GetScreenHeight() / Screen.height;
        return new Vector3((point.x - Screen.width / 2f) * scale, (point.y - Screen.height / 2f) * scale, 0f);
    }

    void Update()
    {
        if (isMoving)
        {
            float t = (Time.unscaledTime - markTime) / MOVE_TIME;
            basePosition = Vector3.Lerp(markPosition, isSquat ? squatPosition : standPosition, t);
            if (t >= 1f)
            {
                isMoving = false;
                if (!isSquat)
                {
                    Stand();
                }
            }
        }

        Vector3 shake = Vector3.zero;
        if (Time.time < shakeEndTime)
        {
            shake = new Vector3(Random.Range(-SHAKE_RANGE, SHAKE_RANGE), Random.Range(-SHAKE_RANGE, SHAKE_RANGE), 0f);
        }
        transform.localPosition = basePosition + shake;
    }

    private void Stand()
    {
        PlayerController.GetInstance().SetGunsActive(true);
        bool isSniper = PlayerController.GetInstance().GetGunHandler().GetCurrentGun().IsSniper;
        GameUIManager.GetPanelGame().ShowScope(isSniper);
        GameUIManager.GetPanelGame().ShowFrontSight(!isSniper);
    }
}
