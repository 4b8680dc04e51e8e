/// <summary>
/// What a dragged object does when the touch ends.
/// </summary>
public enum TouchEndHandleType
{
    kTouchEndHandleTypeBackToStart,
    kTouchEndHandleTypeStill,
    kTouchEndHandleTypeMoveBackOrigin,
}
