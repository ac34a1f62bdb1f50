/*
 * Holds a collection grid cell that saves and loads its Type and Id as JSON and shows the matching
 * prefab's sprite.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A collection grid cell identified by Type and Id. The resource path is Type/Id.
/// </summary>
public class CollectionItem : MonoBehaviour
{
	public string Id { get; set; }
	public string Type { get; set; }

	public string getSaveString() {
		// price is not set here, so it serializes with its default value.
		CollectionItemData data = new CollectionItemData ();
		data.Id = Id;
		data.Type = Type;
		return JsonUtility.ToJson (data);
	}

	public void setSavaString(string s) {
		CollectionItemData item = JsonUtility.FromJson<CollectionItemData> (s);
		Type = item.Type;
		Id = item.Id;
		// Without a child UI2DSprite, only the fields are set; otherwise the prefab at Type/Id
		// under Resources supplies the sprite.
		if (GetComponentInChildren<UI2DSprite> () != null) {
			Debug.Log (item.Type + @"\" + item.Id);
			GameObject itemPrefeb = Resources.Load<GameObject> (item.Type + "/" + item.Id);
			GetComponentInChildren<UI2DSprite> ().sprite2D = itemPrefeb.GetComponentInChildren<SpriteRenderer> ().sprite;
		}
	}

}
[System.Serializable]
public class CollectionItemData{
	public string Id;
	public string Type;
	public string price;
}
[System.Serializable]
public class CollectionItemList{
	public List<CollectionItemData> items;
}
