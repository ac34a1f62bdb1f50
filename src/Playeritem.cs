/*
 * Collects items gathered in play into fishing, farming and mining lists. It loads each item's
 * prefab from Resources at "type/id" and adds the item's price to that category's running total.
 * Start replaces the lists with empty ones and publishes the component through the static intance
 * field. ItemCount hands the three totals to the summary dialog, and ItemClear empties the lists
 * and zeroes the totals.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Playeritem : MonoBehaviour
{

	public static Playeritem intance;

	public List<GameObject> FishingCollected;
	public List<GameObject> FarmingCollected;
	public List<GameObject> MiningCollected;

	public List<GameObject> Collection;

	public float FishSoldValue;
	public float FarmSoldValue;
	public float MineSoldValue;
	public float CollectionValue;


    #region SinglePlayer
    private Playeritem item;
  
	#endregion

	// Use this for initialization
	void Start()
	{
		FishingCollected = new List<GameObject>();
		FarmingCollected = new List<GameObject>();
		MiningCollected = new List<GameObject>();
		intance = this;
			}

	public void Item(string type, string id, float price)
    {
		Debug.Log("Price >>>>>" + price);

		// The tests run in order and the first match wins. For example, "Rock\\Collectable" starts
		// with "Rock", so it counts as mining. Types that match none of the tests are ignored and
		// their price is dropped.
		if (type.StartsWith("Rock") || type.Equals("Object")) //Mining List
		{
			var item = Resources.Load<GameObject>(type + "/" + id);
			MiningCollected.Add(item);
			MineSoldValue = MineSoldValue + price;
		}
		else if (type.Equals("Plant\\Collectable") || type.Equals("Plant\\Seed") || type.Equals("Plant\\Fruit") || type.Equals("Rock\\Collectable") || type.Equals("Plant\\DeadFruit") || type.Equals("Rock")) // Farming List
		{
			var item = Resources.Load<GameObject>(type + "/" + id);
			FarmingCollected.Add(item);
			FarmSoldValue = FarmSoldValue + price;
		}
		else if (type.StartsWith("Fishing")) // Fishing List
		{
			var item = Resources.Load<GameObject>(type + "/" + id);

			FishingCollected.Add(item);
			FishSoldValue = FishSoldValue + price;
		}

	}
	public void ItemClear()
	{
		FishingCollected.Clear();
		MiningCollected.Clear();
		FarmingCollected.Clear();
		FishSoldValue = 0;
		FarmSoldValue = 0;
		MineSoldValue = 0;
	}

	public void ItemCount()
    {
		Debug.Log("FarmSold>?>>>> " + Math.Round(FarmSoldValue, 2 ));
		// Needs an active object named "SummaryDialog".
		GameObject.Find("SummaryDialog").GetComponent<DaySummaryDialog>().showdata(FishSoldValue, FarmSoldValue, MineSoldValue);
    }
}
