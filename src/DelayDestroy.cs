/*
 * Destroys its own game object DelayTime seconds after the component awakes.
 */
using UnityEngine;

public class DelayDestroy : MonoBehaviour {

    public float DelayTime;

    void Awake()
    {
        GameObject.Destroy(gameObject, DelayTime);
    }
}
