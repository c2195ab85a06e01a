using UnityEngine;

/// <summary>
/// The preview camera of the shop and upgrade panels. ShowModelManager parents it to the chosen
/// model; a horizontal drag orbits it around the model, and ResetCamera brings it back to the
/// front view.
/// </summary>
public class TurnCamera : MonoBehaviour
{
    public float speed = 0.5f;     // 每像素转动的角度

    private Vector3 startPosition;
    private float angle;

    void Awake()
    {
        startPosition = transform.localPosition;
    }

    public void ResetCamera()
    {
        angle = 0f;
        Turn();
    }

    void Update()
    {
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            angle += Input.GetTouch(0).deltaPosition.x * speed;
            Turn();
        }
    }

    private void Turn()
    {
        transform.localPosition = Quaternion.AngleAxis(angle, Vector3.up) * startPosition;
        transform.LookAt(transform.parent);
    }
}
