/// <summary>
/// Terrain layer identifiers; members take implicit int values counting up from 0.
/// </summary>
public enum TerrainType
{
    Foreground,
    Midground,
    Background,
    NearForeground
}
