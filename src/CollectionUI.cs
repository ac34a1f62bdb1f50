/*
 * Builds a collection browser from the JSON in loadString. It creates one grid cell per entry, and
 * each cell has a CollectionItem and a select handler that fills the right-hand panel from the
 * item's prefab.
 */
using UnityEngine;

public class CollectionUI : MonoBehaviour {

	public static CollectionUI intance;
	public GameObject panel;

	public bool isPlaying;
	public bool isOpen;
	public UIGrid ciGrid;
	public GameObject itemPrefeb;
	public string loadString;
	public CollectionItem selectedCraftItem;

	[Header("Right Informaition Dialog")]
	public UILabel rightItemName;
	public UILabel rightItemType;
	public UILabel rightItemDesc;
	public UI2DSprite rightItemimage;

	// Use this for initialization
	void Start () {
		// The panel stays hidden until a cell is selected.
		panel.SetActive (false);
		CollectionItemList items = JsonUtility.FromJson<CollectionItemList> (loadString);
		for (int i = 0; i < items.items.Count; i++) {
			GameObject go = Instantiate (itemPrefeb, ciGrid.transform);
			// Each cell gets its CollectionItem before setSavaString runs, and that call sets the
			// sprite from the Type/Id prefab.
			CollectionItem item = go.AddComponent<CollectionItem> ();
			ciGrid.AddChild (go.transform);
			string citem = JsonUtility.ToJson (items.items [i]);
			item.setSavaString (citem);
			go.AddComponent<UIEventTrigger> ();
			EventDelegate.Add (go.GetComponent<UIEventTrigger> ().onSelect, () => {
				// Reading the component from the captured cell gives each handler its own item.
				// The name and type fall back to Id and Type when the prefab's information leaves
				// them empty.
				selectedCraftItem = go.GetComponent<CollectionItem>();
				if (selectedCraftItem != null) {
					panel.SetActive (true);
					GameObject itemPrefab = Resources.Load<GameObject> (selectedCraftItem.Type + "/" + selectedCraftItem.Id);
					rightItemimage.sprite2D = itemPrefab.GetComponentInChildren<SpriteRenderer> ().sprite;
					HUDBasicInformation info = itemPrefab.GetComponent<BasicObject>().hudInformation;
						rightItemDesc.text = info.ItemDetail;
					rightItemName.text = info.ItemName.Equals (string.Empty) ? selectedCraftItem.Id : info.ItemName;
					rightItemType.text = info.ItemType.Equals (string.Empty) ? selectedCraftItem.Type : info.ItemType;

				} else {
					panel.SetActive (false);
					rightItemDesc.text = string.Empty;
					rightItemName.text = string.Empty;
					rightItemType.text = string.Empty;
				}
			});
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
