using UnityEngine;

/// <summary>
/// Mouse look, of which only the hit stun is called (by SelfDamageView): it kicks the view's pitch
/// up by the given degrees.
/// </summary>
public class MouseLooking : MonoBehaviour
{
    public void Stun(float value)
    {
        transform.localRotation *= Quaternion.AngleAxis(value, Vector3.left);
    }
}
