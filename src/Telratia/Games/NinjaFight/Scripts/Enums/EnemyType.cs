/// <summary>
/// Identifies enemy kinds; members take implicit int values counting up from 0.
/// </summary>
public enum EnemyType
{
    Ninja,
    RocketNinja,
    KickingNinja
}
