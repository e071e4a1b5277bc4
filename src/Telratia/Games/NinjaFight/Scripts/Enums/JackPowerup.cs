/// <summary>
/// Powerup identifiers whose numeric suffixes match their implicit int values 0 to 5.
/// </summary>
public enum JackPowerup
{
    None_00,
    LaserGun_01,
    Invincibility_02,
    HatCharge_03,
    Companion_04,
    DoubleTap_05
}
