using UnityEngine;

/// <summary>
/// Base of the Message_* popups. Awake runs DoInit, so UIManager can Init a message right after
/// loading it; Close removes the message.
/// </summary>
public class MessageBasic : MonoBehaviour
{
    void Awake()
    {
        DoInit();
    }

    public virtual void DoInit()
    { }

    public void Close()
    {
        Destroy(gameObject);
    }
}
