using UnityEngine;

/// <summary>
/// Text shown in the quest item info box; its presence also marks a child as a quest item.
/// </summary>
public class questItemInfo : MonoBehaviour
{
    [TextArea]
    public string itemInfo;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
