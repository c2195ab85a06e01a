/// <summary>
/// Enemy type codes as the waves list them (SpawnerWave.Enemies, Enemy.enemyType). Codes 10 to 14
/// are the stronger ranks of 0 to 4 and share their jobs and icons.
/// </summary>
public enum EnemyType
{
    General = 0,
    Sniper = 1,
    HMG = 2,
    RPG = 3,
    Grenade = 4,
    Fighter = 5,
    Shell = 6,
}
