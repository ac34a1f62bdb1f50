using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The player's bag (HUDBagPack over HUDItem slots): adding, stacking, a full bag, the two bags, save and load.</summary>
public class BagTests : TestWorld
{
    const string Crop = "Plant\\Crop";   // a first-bag type
    const string Rock = "Rock";          // a second-bag type
    const int Max = HUDBagPack.BAG_MAX_LIMIT;

    /// <summary>A bag of 28 slots as in the HUD: each slot has child 0 with a count label and child 1 with count and
    /// quality labels (HUDItem draws into them); the items' prefabs are registered for the slots' view.</summary>
    HUDBagPack BuildBag(int firstBagSize = HUDBagPack.BAG_DEFAULT_SIZE, int secondBagSize = HUDBagPack.BAG_DEFAULT_SIZE)
    {
        PlayerPrefs.SetString("newgame", "Farm");
        RegisterItem(Crop, "Tomato");
        RegisterItem(Crop, "Carrot");
        RegisterItem(Rock, "Stone");
        HUDBagPack bag = null;
        EngineLoop.Build(() =>
        {
            GameObject root = new GameObject("HUDBagPack");
            bag = root.AddComponent<HUDBagPack>();
            bag.FirstBagSize = firstBagSize;
            bag.SecondBagSize = secondBagSize;
            for (int i = 0; i < 2 * HUDBagPack.SECOND_BAG_START; i++)
            {
                GameObject slot = new GameObject("Slot" + i);
                slot.transform.SetParent(root.transform);
                Child(slot, "Count").AddComponent<UILabel>();
                GameObject withQuality = Child(slot, "CountQuality");
                Child(withQuality, "Count").AddComponent<UILabel>();
                Child(withQuality, "Quality").AddComponent<UILabel>();
                bag.hudItems.Add(slot.AddComponent<HUDItem>());
            }
        });
        EngineLoop.Step();
        Assert.Empty(EngineLoop.errors);
        return bag;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static void RegisterItem(string type, string id)
    {
        GameObject prefab = new GameObject(id);
        BasicObject basic = prefab.AddComponent<BasicObject>();
        basic.basicType = type;
        basic.basicId = id;
        prefab.SetActive(false);
        EngineLoop.RegisterResource(type + "\\" + id, prefab);
    }

    /// <summary>The slot holds the items and draws their count (and quality) in its labels.</summary>
    static void AssertSlot(HUDBagPack bag, int index, string type, string id, int count, int quality = 0)
    {
        HUDItem slot = bag.hudItems[index];
        Assert.Equal((type, id, count, quality), (slot.itemType, slot.itemId, slot.NoOfItem, slot.Quality));
        Transform shown = slot.transform.GetChild(quality > 0 ? 1 : 0);
        Assert.True(shown.gameObject.activeSelf);
        UILabel[] labels = shown.GetComponentsInChildren<UILabel>();
        Assert.Equal(count.ToString(), labels[0].text);
        if (quality > 0)
        {
            Assert.Equal(quality + "%", labels[1].text);
        }
    }

    static void AssertEmpty(HUDBagPack bag, params int[] indices)
    {
        foreach (int i in indices)
        {
            Assert.True(bag.hudItems[i].isEmpty, "slot " + i + " should be empty");
        }
    }

    [Fact]
    public void AddingStacksOntoTheMatchingSlotAndOverflowsIntoTheNextFreeOne()
    {
        HUDBagPack bag = BuildBag();

        Assert.True(bag.addItemToHDU(Crop, "Tomato", 60));
        Assert.True(bag.addItemToHDU(Crop, "Carrot", 4));
        Assert.True(bag.addItemToHDU(Crop, "Tomato", 3, 2));   // another quality: its own slot
        AssertSlot(bag, 0, Crop, "Tomato", 60);
        AssertSlot(bag, 1, Crop, "Carrot", 4);
        AssertSlot(bag, 2, Crop, "Tomato", 3, 2);

        Assert.True(bag.addItemToHDU(Crop, "Tomato", 50));
        AssertSlot(bag, 0, Crop, "Tomato", Max);
        AssertSlot(bag, 1, Crop, "Carrot", 4);
        AssertSlot(bag, 2, Crop, "Tomato", 3, 2);
        AssertSlot(bag, 3, Crop, "Tomato", 60 + 50 - Max);
        AssertEmpty(bag, 4, 5, 6, HUDBagPack.SECOND_BAG_START);
    }

    [Fact]
    public void AFullBagRefusesAndKeepsItsItems()
    {
        HUDBagPack bag = BuildBag();
        // Six full stacks and one of 90: room for 9 more tomatoes only.
        Assert.True(bag.addItemToHDU(Crop, "Tomato", 7 * Max - 9));

        Assert.False(bag.addItemToHDU(Crop, "Tomato", 10));
        Assert.False(bag.addItemToHDU(Crop, "Carrot", 1));
        for (int i = 0; i < 6; i++)
        {
            AssertSlot(bag, i, Crop, "Tomato", Max);
        }
        AssertSlot(bag, 6, Crop, "Tomato", Max - 9);
        AssertEmpty(bag, 7, HUDBagPack.SECOND_BAG_START);

        Assert.True(bag.addItemToHDU(Crop, "Tomato", 9));
        AssertSlot(bag, 6, Crop, "Tomato", Max);
    }

    [Fact]
    public void EachBagTakesItsTypesFromItsFirstSlotUpToItsSize()
    {
        HUDBagPack bag = BuildBag(firstBagSize: 9, secondBagSize: 8);

        Assert.True(bag.addItemToHDU(Rock, "Stone", 5));
        AssertSlot(bag, HUDBagPack.SECOND_BAG_START, Rock, "Stone", 5);
        AssertEmpty(bag, 0);

        // First bag: slots 0-8 open, 9-13 locked; the second bag's free slots never take a crop.
        Assert.True(bag.addItemToHDU(Crop, "Tomato", 9 * Max));
        Assert.False(bag.addItemToHDU(Crop, "Tomato", 1));
        AssertSlot(bag, 8, Crop, "Tomato", Max);
        AssertEmpty(bag, 9, 13, HUDBagPack.SECOND_BAG_START + 1);

        // Second bag: slots 14-21 open, 22-27 locked; the first bag never takes a rock.
        Assert.True(bag.addItemToHDU(Rock, "Stone", 8 * Max - 5));
        Assert.False(bag.addItemToHDU(Rock, "Stone", 1));
        AssertSlot(bag, HUDBagPack.SECOND_BAG_START + 7, Rock, "Stone", Max);
        AssertEmpty(bag, HUDBagPack.SECOND_BAG_START + 8, 2 * HUDBagPack.SECOND_BAG_START - 1);
    }

    [Fact]
    public void ASavedBagLoadsIntoANewScene()
    {
        HUDBagPack bag = BuildBag(firstBagSize: 10);
        Assert.True(bag.addItemToHDU(Crop, "Tomato", Max + 21));
        Assert.True(bag.addItemToHDU(Crop, "Carrot", 3, 80));
        Assert.True(bag.addItemToHDU(Rock, "Stone", 7));
        bag.hudItems[0].NoOfItem = 0;   // the first stack used up: an empty slot before the others
        bag.currentSelected = 2;
        bag.SaveData();
        Assert.True(File.Exists(Path.Combine(dataPath, "Farm", "HUDBagPack.ms")));

        EngineLoop.Reset();
        HUDBagPack loaded = BuildBag();

        Assert.NotSame(bag, loaded);
        Assert.Equal(10, loaded.FirstBagSize);
        Assert.Equal(HUDBagPack.BAG_DEFAULT_SIZE, loaded.SecondBagSize);
        Assert.Equal(2, loaded.currentSelected);
        AssertEmpty(loaded, 0, 3, HUDBagPack.SECOND_BAG_START + 1);
        AssertSlot(loaded, 1, Crop, "Tomato", 21);
        AssertSlot(loaded, 2, Crop, "Carrot", 3, 80);
        AssertSlot(loaded, HUDBagPack.SECOND_BAG_START, Rock, "Stone", 7);
        Assert.Same(loaded.hudItems[2], loaded.currentSelectedHUDItem);
    }
}
