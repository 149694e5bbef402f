/// <summary>
/// The window layers of UIRoot, bottom to top; WindowBase.m_Depth picks a window's layer.
/// </summary>
public enum Depth
{
    Bottom,
    Middle,
    Top,
}
