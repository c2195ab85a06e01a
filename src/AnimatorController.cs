using UnityEngine;

/// <summary>
/// Plays the enemy's animation states on the Animator of the same object: the integer "Status"
/// picks the state and the float "Blend" its crouched variant (1).
/// </summary>
public class AnimatorController : MonoBehaviour
{
    private Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void SetStatus(AnimationStatus status, float blend = 0f)
    {
        animator.SetInteger("Status", (int)status);
        animator.SetFloat("Blend", blend);
    }

    /// <summary>
    /// The fall for a head shot or a body shot; with isSide it falls to a random side.
    /// </summary>
    public static AnimationStatus GetDiedAnimation(bool isHeadShot, bool isSide)
    {
        if (!isSide)
        {
            return isHeadShot ? AnimationStatus.Died_HeadShot : AnimationStatus.Died_General;
        }
        if (GameTools.IsRandom(0.5f))
        {
            return isHeadShot ? AnimationStatus.Died_Left_HeadShot : AnimationStatus.Died_Left_General;
        }
        return isHeadShot ? AnimationStatus.Died_Right_HeadShot : AnimationStatus.Died_Right_General;
    }
}
