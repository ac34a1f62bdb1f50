/// <summary>
/// Outdoor map parts. Each member is named after its scene, because MapGPS matches the member
/// name against the active scene name to place the player marker.
/// </summary>
public enum MapPartName
{
    A0,
    A1,
    A2,
    A3,
    B0,
    B1,
    B2,
    B3,
    C0,
    C1,
    C2,
    C3,
    Framing_Area,
    Framing_Area2,
    EarthFarm
}
