/// <summary>
/// Serializable record holding one integer quantity, with an empty constructor.
/// </summary>
[System.Serializable]
public class BlueShroomData
{
    public int quantity;
    public BlueShroomData() { }
}
