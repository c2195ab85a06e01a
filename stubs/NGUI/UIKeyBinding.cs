// Stand-in for NGUI's UIKeyBinding: a key that taps the object it sits on (e.g. the back key).
using UnityEngine;

public class UIKeyBinding : MonoBehaviour
{
    public KeyCode keyCode = KeyCode.None;

    void Update()
    {
        if (keyCode != KeyCode.None && Input.GetKeyDown(keyCode))
        {
            UICamera.Notify(gameObject, "OnPress", true);
            UICamera.Notify(gameObject, "OnPress", false);
            UICamera.Notify(gameObject, "OnClick", null);
        }
    }
}
