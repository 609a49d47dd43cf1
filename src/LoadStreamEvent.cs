/// <summary>
/// Single member with explicit value 0.
/// </summary>
public enum LoadStreamEvent
{
    LoadStreamFinish = 0
}
