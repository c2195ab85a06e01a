// Stand-in for NGUI's UICamera: the interface camera, and the way taps reach widgets as messages.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static Camera currentCamera;

    void Awake()
    {
        currentCamera = GetComponent<Camera>();
    }

    /// <summary>
    /// Sends an event message (OnPress, OnClick...) to the components of an object that is shown.
    /// </summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }
}
