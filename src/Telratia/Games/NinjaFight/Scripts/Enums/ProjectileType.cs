/// <summary>
/// Identifies projectile kinds; members take implicit int values counting up from 0.
/// </summary>
public enum ProjectileType
{
    Bullet,
    Missile,
    NinjaStar,
    Laser
}
