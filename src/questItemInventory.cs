/*
 * Builds the quest item grid from the player's saved quest item names: each non-empty name at slot
 * i is loaded from Resources under Quest Item Prefabs and instantiated into grid box i. The grid
 * is filled when the object is enabled and its quest item objects are destroyed when it is
 * disabled, while removeItemFromGrid only clears names in the player data.
 */
using UnityEngine;

public class questItemInventory : MonoBehaviour
{
    public static questItemInventory instance;
    public GameObject itemGrid;
    public GameObject[] gridBoxes;
    // Start is called before the first frame update
    void Start()
    {

        instance = this;
        Debug.Log(transform.GetChild(0).gameObject.name);
        itemGrid = transform.GetChild(0).gameObject;
        // The grid's first child must have at least 20 children, one box per slot; fewer makes
        // GetChild throw.
        gridBoxes = new GameObject[20];
        for (int i =0; i < gridBoxes.Length; i++)
        {
            gridBoxes[i] = itemGrid.transform.GetChild(i).gameObject;
        }

        // Unity runs OnEnable before Start, so this pass repeats the fill; addItemToGrid's name
        // check keeps it from adding a second copy.
        for (int i=0; i < itemGrid.transform.childCount; i++)
        {
            if (PlayerDataManager.intance)
            {
                if (PlayerDataManager.intance.playerData.questItems != null)
                {
                    if (i < PlayerDataManager.intance.playerData.questItems.Length)
                    {
                        if (!string.IsNullOrEmpty(PlayerDataManager.intance.playerData.questItems[i]))
                        {
                            addItemToGrid((GameObject)Resources.Load("Quest Item Prefabs/" + PlayerDataManager.intance.playerData.questItems[i]), i);

                        }
                   }
                }
            }
        }

    }
    public void OnEnable()
    {
        itemGrid = transform.GetChild(0).gameObject;
        gridBoxes = new GameObject[20];
        for (int i = 0; i < gridBoxes.Length; i++)
        {
            gridBoxes[i] = itemGrid.transform.GetChild(i).gameObject;
        }
        for (int i = 0; i < itemGrid.transform.childCount; i++)
        {
            if (PlayerDataManager.intance)
            {
                if (PlayerDataManager.intance.playerData.questItems != null)
                {
                    if (i < PlayerDataManager.intance.playerData.questItems.Length)
                    {
                        if (!string.IsNullOrEmpty(PlayerDataManager.intance.playerData.questItems[i]))
                        {
                            addItemToGrid((GameObject)Resources.Load("Quest Item Prefabs/" + PlayerDataManager.intance.playerData.questItems[i]), i);
                            Debug.Log(i);

                        }
                    }
                }
            }
        }

    }
    public void OnDisable()
    {

        cleanUpGrid();
    }
    public void initInventory()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void addItemToGrid(GameObject item, int index)
    {

        // The box's first child is compared by name; since an instantiated copy's name contains
        // the prefab's name, a slot already showing this item is left alone. Each box needs at
        // least one child for this check.
        if (!gridBoxes[index].transform.GetChild(0).gameObject.name.Contains(item.name))
        {
            Debug.Log("adding item");
            GameObject obj = Instantiate(item);
            obj.transform.parent = gridBoxes[index].transform;
            obj.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            // Moving the copy to sibling index 0 makes it the child that this check and
            // cleanUpGrid look at.
            obj.transform.SetSiblingIndex(0);
        }
    }
    public void cleanUpGrid()
    {
        for (int i=0; i < itemGrid.transform.childCount; i++)
        {
            // Only objects carrying questItemInfo are destroyed, so other first children of a box
            // stay.
            if (itemGrid.transform.GetChild(i).transform.GetChild(0).GetComponent<questItemInfo>())
            {
                Destroy(itemGrid.transform.GetChild(i).transform.GetChild(0).gameObject);

            }
        }
    }
    public void removeItemFromGrid(string itemName)
    {
        for (int i = 0; i < itemGrid.transform.childCount; i++)
        {
            Debug.Log(gridBoxes[i].transform.GetChild(0).name);
            // Every matching slot within the grid's child count is cleared, not just the first;
            // this method destroys no grid objects.
            if (PlayerDataManager.intance.playerData.questItems[i] == itemName)
            {
                PlayerDataManager.intance.playerData.questItems[i] = string.Empty;
            }

        }
    }
}
