using UnityEngine;

public class questItem : MonoBehaviour
{
    public GameObject questItemPrefab;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Stores the prefab's name in the first empty quest item slot. When every slot is full,
    /// nothing is stored and nothing is reported.
    /// </summary>
    public void addItemToGrid()
    {
        for (int i =0; i < PlayerDataManager.intance.playerData.questItems.Length; i++)
        {
            if (string.IsNullOrEmpty(PlayerDataManager.intance.playerData.questItems[i]))
            {
                PlayerDataManager.intance.playerData.questItems[i] = questItemPrefab.gameObject.name;
                break;
            }
        }
    }
}
