/// <summary>
/// Three zoom states; none is the last value, numbered 2.
/// </summary>
public enum Zoom
{
    zoomIn,
    zoomOut,
    none
}
