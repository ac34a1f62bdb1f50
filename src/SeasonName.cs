/// <summary>
/// Names of the calendar seasons. Season.seasons lists them in this order, so the value index is
/// also GameDateTime.currentSession; several scripts compare ToString() with these names.
/// </summary>
public enum SeasonName
{
    Spring,
    Summer,
    Fall,
    Odd,
    Winter
}
