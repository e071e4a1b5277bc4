/// <summary>
/// Identifies game modes; members take implicit int values counting up from 0.
/// </summary>
public enum GameMode
{
    Main,
    Menu,
    Boss
}
