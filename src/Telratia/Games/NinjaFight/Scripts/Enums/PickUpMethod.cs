/// <summary>
/// Pickup kinds, with None first so it is the enum's default value 0.
/// </summary>
public enum PickUpMethod
{
    None,
    Balloon,
    Heart,
    Powerup_LaserGun,
    Powerup_DoubleTap,
    Powerup_HatCharge,
    Powerup_Companion,
    Powerup_Invincibility,
    Projectile_Bullet,
    Projectile_Laser,
    Projectile_Missile,
    Projectile_Grenade,
    Obstacle
}
