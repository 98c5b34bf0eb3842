/// <summary>
/// Directions a fill can advance, named by its starting and ending edge.
/// </summary>
public enum FillOrientation
{
    LeftToRight,
    RightToLeft,
    TopToBottom,
    BottomToTop,
}
