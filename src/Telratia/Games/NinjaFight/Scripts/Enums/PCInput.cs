/// <summary>
/// PC input choices; members take implicit int values counting up from 0.
/// </summary>
public enum PCInput
{
    Mouse,
    GamePad
}
