/*
 * Fills a scroll panel with one icon per distinct collected item of a chosen kind. OnShowItem
 * clears the old icons and reads the matching list from the Playeritem component on playerItems.
 * It then removes repeats and instantiates the collecteditems prefab with each object's sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class populateCollectedList : MonoBehaviour {
    public List<GameObject> farmUniqueObject;
    public List<GameObject> mineUniqueObject;
    public List<GameObject> fishUniqueObject;
    public List<GameObject> FarmingCollected;
    public List<GameObject> FishingCollected;
    public List<GameObject> MiningCollected;
    public GameObject collecteditems;
    public GameObject playerItems;
    public GameObject ScrollView;

    void Start() {
        farmUniqueObject = new List<GameObject>();
        mineUniqueObject = new List<GameObject>();
        fishUniqueObject = new List<GameObject>();
        FarmingCollected = new List<GameObject>();
        FishingCollected = new List<GameObject>();
        MiningCollected = new List<GameObject>();
        // A vertical normalized position of 1 scrolls the view to its top.
        ScrollView.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
    }

    void Update() {
    }

    public void OnShowItem(string type) {
        ScrollView.SetActive(true);
        // The background is found by object name, so an active object named CollectionBackground
        // with an Image must exist in the scene.
        GameObject.Find("CollectionBackground").GetComponent<Image>().enabled = true;
        DestroyAllChild();
        // The unique lists are rebuilt on every call, so entries from an earlier kind do not carry
        // over.
        farmUniqueObject.Clear();
        mineUniqueObject.Clear();
        fishUniqueObject.Clear();

        // Any type other than Farm, Mine or Fish leaves the panel empty.
        if (type == "Farm") {
            // The list is taken by reference from Playeritem, not copied.
            FarmingCollected = playerItems.GetComponent<Playeritem>().FarmingCollected;
            for (int i = 0; i < FarmingCollected.Count; i++) {
                // Repeats of the same object are dropped in first-seen order, so Corn, Corn, Wheat
                // gives two icons: Corn, then Wheat.
                if (!farmUniqueObject.Contains(FarmingCollected[i])) {
                    farmUniqueObject.Add(FarmingCollected[i]);
                }
            }
            for (int i = 0; i < farmUniqueObject.Count; i++) {
                GameObject item = Instantiate(collecteditems, transform);
                // The icon takes the sprite from the collected object's SpriteRenderer, which each
                // object must have.
                item.AddComponent<Image>().sprite = farmUniqueObject[i].GetComponent<SpriteRenderer>().sprite;
            }
        } else if (type == "Mine") {
            MiningCollected = playerItems.GetComponent<Playeritem>().MiningCollected;
            for (int i = 0; i < MiningCollected.Count; i++) {
                if (!mineUniqueObject.Contains(MiningCollected[i])) {
                    mineUniqueObject.Add(MiningCollected[i]);
                }
            }
            for (int i = 0; i < mineUniqueObject.Count; i++) {
                GameObject item = Instantiate(collecteditems, transform);
                item.AddComponent<Image>().sprite = mineUniqueObject[i].GetComponent<SpriteRenderer>().sprite;
            }
        } else if (type == "Fish") {
            FishingCollected = playerItems.GetComponent<Playeritem>().FishingCollected;
            for (int i = 0; i < FishingCollected.Count; i++) {
                if (!fishUniqueObject.Contains(FishingCollected[i])) {
                    fishUniqueObject.Add(FishingCollected[i]);
                }
            }
            for (int i = 0; i < fishUniqueObject.Count; i++) {
                GameObject item = Instantiate(collecteditems, transform);
                item.AddComponent<Image>().sprite = fishUniqueObject[i].GetComponent<SpriteRenderer>().sprite;
            }
        }
    }

    void DestroyAllChild() {
        foreach (Transform child in transform) {
            // Destroy takes effect at the end of the frame, so the old icons still exist while the
            // new ones are added.
            Destroy(child.gameObject);
        }
    }
}
