/// <summary>
/// Pixels on one side of a stage image's block.
/// </summary>
public enum PixelCount
{
    PIXEL_7 = 7,
}
