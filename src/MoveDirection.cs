/// <summary>
/// The screen border a UI element comes in from.
/// </summary>
public enum MoveDirection
{
    LEFT,
    RIGHT,
    TOP,
    BOTTOM,
}
