/// <summary>
/// Animation identifiers for Jack; members take implicit int values from 0.
/// </summary>
public enum JackAnimation
{
    Running,
    Jumping,
    Dying,
    Charging,
    BossRunning,
    UltimateShot
}
