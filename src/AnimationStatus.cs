/// <summary>
/// Lists a character's animation states: standing, squatting, moving, shooting, grenades,
/// reloading, hiding and returning from cover, and several death variants. Values count from zero
/// in order, so reordering changes them.
/// </summary>
public enum AnimationStatus
{
    Stand_Idle,
    Stand_Move,
    Stand_Shoot,
    Stand_Grenade,
    Stand_Died_Forward,
    Stand_Died_Backward,
    Stand_Hide_Right,
    Stand_Show_Right,
    Stand_Hide_Left,
    Stand_Show_Left,
    Stand_To_Squat,
    Squat_Idle,
    Squat_Reload,
    Squat_Shoot,
    Squat_Grenade,
    Died_General,
    Died_HeadShot,
    Squat_Hide_Left,
    Squat_Return_Left,
    Squat_Hide_Right,
    Squat_Return_Right,
    Squat_To_Stand,
    Stand_Move_Shot,
    Walk_Weapon,
    Walk_General,
    Stand_Patrol,
    Show,
    Stand_Reload,
    Died_Left_General,
    Died_Left_HeadShot,
    Died_Right_General,
    Died_Right_HeadShot,
}
