/// <summary>
/// The Camera notification's event: the camera move has ended.
/// </summary>
public enum CameraEvent
{
    ChangeFinish = 0
}
