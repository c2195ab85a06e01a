using UnityEngine;

/// <summary>
/// A point of the level: a player stand, an enemy cover or a route point. The enemy that holds a
/// cover is kept in currentEnemy so no other enemy takes it.
/// </summary>
public class Destination : MonoBehaviour
{
    public HideType hideType;

    [HideInInspector]
    public Enemy currentEnemy;

    public Vector3 point
    {
        get { return transform.position; }
    }

    public Quaternion direction
    {
        get { return transform.rotation; }
    }
}
