using UnityEngine;

/// <summary>
/// Sits on a map icon's lock effect and reports when its "Open" animation has played.
/// </summary>
public class MapIconOpen : MonoBehaviour
{
    public delegate void OnOpen();

    const float OPEN_TIME = 1f;

    Animator animator;
    OnOpen onOpen;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void Init(OnOpen onOpen)
    {
        this.onOpen = onOpen;
    }

    void Update()
    {
        // The "Open" trigger starts the state; the callback comes once it has run its length.
        if (animator.GetBool("Open"))
        {
            animator.ResetTrigger("Open");
            Invoke("OpenFinish", OPEN_TIME);
        }
    }

    void OpenFinish()
    {
        if (onOpen != null)
        {
            onOpen();
        }
    }
}
