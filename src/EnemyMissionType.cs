/// <summary>
/// Enemy task kinds: Move, Patrol, Stranger and Normal, valued zero to three.
/// </summary>
public enum EnemyMissionType
{
    Move,
    Patrol,
    Stranger,
    Normal,
}
