/// <summary>
/// The stage 8 bag: the same open/closed toggle as BoxCover.
/// </summary>
public class BagCover : BoxCover
{
}
