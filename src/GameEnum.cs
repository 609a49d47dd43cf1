/// <summary>
/// The numbers the config tables and PlayerPrefs hold for task types, task states and interactions.
/// </summary>
public enum TaskType
{
    Number = 3,
    WatchAd = 4
}

public enum TaskState
{
    NotFinish = 0,
    Finish = 1
}

/// <summary>
/// A task that is finished and not yet claimed.
/// </summary>
public enum CoachStatus
{
    Expired = 1
}

/// <summary>
/// The Sport table's interacionType column.
/// </summary>
public enum InteractionType
{
    Gravity = 1,
    GyroRotation = 2,
    TouchStart_TouchEnd = 3
}
