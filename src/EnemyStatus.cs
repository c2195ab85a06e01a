/// <summary>
/// States of the enemy AI. Wait comes first so a fresh enemy (default value) does nothing until it
/// is given a state.
/// </summary>
public enum EnemyStatus
{
    Wait,
    Idle,
    Move,
    Hide,
    Show,
    Find,
    Attack,
    MoveAttack,
    Grenade,
    RPG,
    Reload,
    Died,
}
