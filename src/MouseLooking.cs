using UnityEngine;

/// <summary>
/// Mouse look, of which only the hit stun is called (by SelfDamageView); no view carries it.
/// </summary>
public class MouseLooking : MonoBehaviour
{
    public void Stun(float value)
    {
    }
}
