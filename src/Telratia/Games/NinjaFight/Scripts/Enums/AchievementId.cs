/// <summary>
/// Identifies achievements; members take implicit int values counting up from 0.
/// </summary>
public enum AchievementId
{
    HighScore,
    Invincible,
    Marksman,
    Pandamonium,
    Pandemic,
    Ninjageddon,
    JackInTheBox,
    JackOfAllTrade,
    JackBauer,
    LuftBallons
}
