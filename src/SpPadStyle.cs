/// <summary>
/// How an SpAtlas pads its sprites (SpAtlas.DefaultPadStyle). Nothing reads it, so no style is
/// named.
/// </summary>
public enum SpPadStyle
{
}
