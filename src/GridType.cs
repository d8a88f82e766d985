/// <summary>
/// How a stage image is split into blocks; the value is the block count, one block a level.
/// </summary>
public enum GridType
{
    GRID_2X2 = 4,
    GRID_3X3 = 9,
}
