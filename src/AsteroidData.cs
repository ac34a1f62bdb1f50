/// <summary>
/// Serializable record holding one integer quantity, with an empty constructor.
/// </summary>
[System.Serializable]
public class AsteroidData
{
    public int quantity;
    public AsteroidData() {}
}
