using UnityEngine;

/// <summary>
/// Mouse look with a hit stun: Stun kicks the pitch up by the given degrees, and the kick eases
/// back by a twentieth each frame, as the player's own stun does.
/// </summary>
public class MouseLooking : MonoBehaviour
{
    public float sensitivityX = 15F;
    public float sensitivityY = 15F;

    public float minimumY = -60F;
    public float maximumY = 60F;

    private float rotationX;
    private float rotationY;
    private float stunY;
    private Quaternion originalRotation;

    void Start()
    {
        originalRotation = transform.localRotation;
    }

    void Update()
    {
        stunY += (0 - stunY) / 20f;

        rotationX += Input.GetAxis("Mouse X") * sensitivityX;
        rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
        rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

        transform.localRotation = originalRotation * Quaternion.AngleAxis(rotationX, Vector3.up) * Quaternion.AngleAxis(rotationY + stunY, Vector3.left);
    }

    public void Stun(float value)
    {
        stunY = value;
    }
}
