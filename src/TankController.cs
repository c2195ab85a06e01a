/*
 * Drives the player tank in a scripted scene. It starts at player point 0 and, each time
 * EnemyManager raises onCreateEnemy, moves by NavMeshAgent to the next point. Update handles up to
 * two touches, raycasting each from the UI camera, and only a touch on an object tagged UIBG turns
 * the gun mount. The drag, scaled by the saved sensitivity and reduced while scoped, accumulates
 * into clamped yaw and pitch applied over the mount's starting rotation. Stun adds a pitch kick
 * that decays every frame.
 */
using UnityEngine;

public class TankController : MonoBehaviour
{
	/// <summary>
	/// Caps the number of touches read per frame and sizes hoveredObjects.
	/// </summary>
	private const int TOUCH_MAX_COUNT = 2;

    float sensitivityX = 2F;
    float sensitivityY = 2F;

    public float minimumX = -80F;
    public float maximumX = 80F;

    public float minimumY = -80F;
    public float maximumY = 80F;

    public GameObject body;

    private GameObject gunHandler;

    Quaternion originalRotation;

    public GunNew gun;

    private int pointIndex = 0;

    float rotationX = 0F;
    float rotationY = 0F;

    float rotationXtemp = 0F;
    float rotationYtemp = 0F;

    float stunY = 0;

    Vector2 controllerPositionTemp;

    Vector2 controllerPositionNext;

    // 训练场模块变量
    private NavMeshAgent agent;
    private bool isModelMove;  // 点击的时候模型开始移动
    private bool isModelTurn;  // 移动到的时候改变方向
    private float markTime;
    private Quaternion markRotation;
    private int moveIndex;

    private Destination destinationPoint;
    private Destination OldDestination;

    void Awake()
    {
		body = gameObject;
        gunHandler = transform.FindChild("GunHandler").gameObject;
        agent = GetComponent<NavMeshAgent>();
    }

    void Start()
    {
        // Subscribed here and removed in OnDestroy, so the event does not reach a destroyed tank.
        EnemyManager.onCreateEnemy += Move;
        destinationPoint = EnemyManager.GetInstance().playerPoints[pointIndex];
        originalRotation = gunHandler.transform.localRotation;
        transform.position = destinationPoint.transform.position;
        transform.rotation = destinationPoint.transform.rotation;
    }

    void OnDestroy()
    {
        EnemyManager.onCreateEnemy -= Move;
    }

    public Destination GetDestination()
    {
        return destinationPoint;
    }

    public void Shoot()
    {
        gun.Shoot();
    }

    public void StopShoot()
    {
        gun.StopShoot();
    }

    private void Move()
    {
        // Pre-increment: the first call moves to point 1, because Start already placed the tank at
        // point 0.
        SetDestination(EnemyManager.GetInstance().playerPoints[++pointIndex]);
    }

    private void SetDestination(Destination destination)
    {
        destinationPoint = destination;
        agent.enabled = true;
        agent.destination = destination.transform.position;

        isModelMove = true;
    }


    private void IsArrivedDestination()
    {
        if (isModelMove)
        {
            // Within 0.1 units the move counts as finished; the agent stays enabled.
            if (Vector3.Distance(transform.position,
                           destinationPoint.transform.position) <= 0.1f)
            {
                isModelMove = false;
            }
        }
    }

    public void PlaySound(AudioClip clip)
    {
        audio.PlayOneShot(clip);
    }

    /// <summary>
    /// Wraps by one turn only outside ±360, then clamps. With the default ±80 limits, 100 becomes
    /// 80.
    /// </summary>
    float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }

    public void Stun(float val)
    {
        stunY = val;
    }

    /// <summary>
    /// Maps the saved factor linearly: 0 gives 1, the default 0.5 gives 3, and 1 gives 5.
    /// </summary>
    float GetSensitivity(float factor)
    {
        return factor * 4f + 1f;
    }

    void Update()
    {
        IsArrivedDestination();

        sensitivityX = GetSensitivity(SystemManager.GetPlayerData().sensitivity);
        // Scoped aiming cuts it to a fifth, so 3 becomes 0.6.
        sensitivityX *= GameConst.isShowScope ? 0.2f : 1;
        sensitivityY = sensitivityX;

        // Moves stunY a twentieth of the way to zero each frame, so a kick of 10 is about 3.6
        // after 20 frames.
        stunY += (0.0f - stunY) / 20;

        int touchCount = Input.touchCount;
		if (touchCount > TOUCH_MAX_COUNT) {
			touchCount = TOUCH_MAX_COUNT;
		}

        if (touchCount > 0)
        {
            // Cleared only when touches exist, so both slots hold only this frame's raycast hits.
            hoveredObjects[0] = null;
            hoveredObjects[1] = null;
        }

        for (int i = 0; i < touchCount; i++)
        {
            //查找第i个点
            ray = UICamera.currentCamera.ScreenPointToRay(Input.GetTouch(i).position);
            if (Physics.Raycast(ray, out hit))
            {
                hoveredObjects[i] = hit.collider.gameObject;
            }

            //判断第i个点是否落在ControllerBG上
            if (hoveredObjects[i] != null && hoveredObjects[i].tag == "UIBG")
            {
                // When two touches hit the same object, touch 0 controls; otherwise the touch
                // found on UIBG is used.
                markIndex = i;
                if (touchCount >= TOUCH_MAX_COUNT)
                {
                    if (hoveredObjects[0] == hoveredObjects[1])
                    {
                        markIndex = 0;
                    }
                }
                

                touch = Input.GetTouch(markIndex);
                
                // Began and Stationary reset the reference point, so the next move is measured
                // from here and the view does not jump.
                if (touch.phase == TouchPhase.Began ||touch.phase == TouchPhase.Stationary)
                {
                    controllerPositionNext = 
                        new Vector2(norX(touch.position.x), norY(Screen.height - touch.position.y));
                    controllerPositionTemp = controllerPositionNext;
                }
                else if (touch.phase == TouchPhase.Moved)
                {
                    controllerPositionNext = new Vector2 (norX (touch.position.x), norY (Screen.height - touch.position.y));
					Vector2 dPosition = controllerPositionNext - controllerPositionTemp;
					// The delta, already in normalized units, is scaled again by norX and norY,
					// and dy is negated.
					float dx = norX(dPosition.x);
					float dy = - norY(dPosition.y);

					// Deltas of 0.05 or less keep the old reference point, so slow drags build up
					// until they cross the threshold.
					if (Mathf.Sqrt(dx*dx + dy*dy) > 0.05f)
                    {
                        rotationX = rotationXtemp + dx * sensitivityX;

                        rotationY = rotationYtemp + dy * sensitivityY;

                        controllerPositionTemp = controllerPositionNext;
                    }
                }
            }

        }
        // 触控超出边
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

        

        rotationX = ClampAngle(rotationX, minimumX, maximumX);
        rotationY = ClampAngle(rotationY, minimumY, maximumY);

        
        Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
        Quaternion yQuaternion = Quaternion.AngleAxis(rotationY + stunY, Vector3.left);

        // Applies yaw about up, then pitch about left, both relative to the mount's starting
        // rotation. stunY affects only the applied rotation and is never stored in rotationY.
        gunHandler.transform.localRotation = originalRotation * xQuaternion * yQuaternion;

        // Kept as the base that the next drag step adds to.
        rotationXtemp = rotationX;

        rotationYtemp = rotationY;
        
    }

	private Ray ray;
	private RaycastHit hit;

    private GameObject[] hoveredObjects = new GameObject[TOUCH_MAX_COUNT];

	private int markIndex;
	private Touch touch;

    /// <summary>
    /// Maps a screen x across the width onto 0 to 300 units.
    /// </summary>
    float norX(float x)
    {
        return x * 300f / Screen.width;
    }

    float norY(float y)
    {
        // 300 * Screen.height / Screen.width is integer division. On 1920×1080 it gives 168, so
        // the full height maps to 168 units rather than 168.75.
        return y * (300 * Screen.height / Screen.width) / Screen.height;
    }
}
