/// <summary>
/// Terrain section identifiers; members take implicit int values counting up from 0.
/// </summary>
public enum TerrainSection
{
    Street,
    Woods,
    Boss
}
