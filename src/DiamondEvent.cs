/// <summary>
/// The Diamond notification's event: the diamond count changed.
/// </summary>
public enum DiamondEvent
{
    Refresh = 0
}
