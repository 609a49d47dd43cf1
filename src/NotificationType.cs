/// <summary>
/// Notification channel and event enums, each bounded by None and a closing End value.
/// </summary>
public enum NotificationEvent
{
    None = 0,
    End = 100
}

public enum NotificationType
{
    None = 0,
    Sounds,
    Camera,
    LoadStream,
    Diamond,
    End
}
