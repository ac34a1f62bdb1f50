using UnityEngine;

/// <summary>
/// Holds a price value for the Inspector; nothing here reads it.
/// </summary>
public class PriceGet : MonoBehaviour
{
    public float price;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
