/// <summary>
/// The LoadStream notification's event: the streaming assets are copied.
/// </summary>
public enum LoadStreamEvent
{
    LoadStreamFinish = 0
}
