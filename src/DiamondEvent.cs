/// <summary>
/// Single member with explicit value 0.
/// </summary>
public enum DiamondEvent
{
    Refresh = 0
}
