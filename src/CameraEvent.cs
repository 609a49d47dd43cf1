/// <summary>
/// Single member with explicit value 0.
/// </summary>
public enum CameraEvent
{
    ChangeFinish = 0
}
