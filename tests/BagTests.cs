using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The player's bag (HUDBagPack over HUDItem slots): adding, stacking, a full bag, the two bags, save and load.</summary>
public class BagTests : TestWorld
{
    const string Crop = "Plant\\Collectable";   // a first-bag type
    const string Rock = "Rock";          // a second-bag type
    const int Max = HUDBagPack.BAG_MAX_LIMIT;

    /// <summary>The HUD bag of the ship scene (28 slots), emptied of a new game's items, with the bags' sizes.</summary>
    static HUDBagPack BuildBag(int firstBagSize = HUDBagPack.BAG_DEFAULT_SIZE, int secondBagSize = HUDBagPack.BAG_DEFAULT_SIZE)
    {
        HUDBagPack bag = OpenBag();
        bag.FirstBagSize = firstBagSize;
        bag.SecondBagSize = secondBagSize;
        Assert.All(bag.hudItems, slot => Assert.True(slot.isEmpty));
        Assert.Empty(EngineLoop.errors);
        return bag;
    }

    static HUDBagPack OpenBag()
    {
        PlayerPrefs.SetString("newgame", "Farm");
        SceneManager.LoadScene("Spaceship_Interior");
        EngineLoop.Run(2);
        return HUDBagPack.intance;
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

        Assert.True(bag.addItemToHDU(Crop, "RedShroom", 60));
        Assert.True(bag.addItemToHDU(Crop, "BlueShroom", 4));
        Assert.True(bag.addItemToHDU(Crop, "RedShroom", 3, 2));   // another quality: its own slot
        AssertSlot(bag, 0, Crop, "RedShroom", 60);
        AssertSlot(bag, 1, Crop, "BlueShroom", 4);
        AssertSlot(bag, 2, Crop, "RedShroom", 3, 2);

        Assert.True(bag.addItemToHDU(Crop, "RedShroom", 50));
        AssertSlot(bag, 0, Crop, "RedShroom", Max);
        AssertSlot(bag, 1, Crop, "BlueShroom", 4);
        AssertSlot(bag, 2, Crop, "RedShroom", 3, 2);
        AssertSlot(bag, 3, Crop, "RedShroom", 60 + 50 - Max);
        AssertEmpty(bag, 4, 5, 6, HUDBagPack.SECOND_BAG_START);
    }

    [Fact]
    public void AFullBagRefusesAndKeepsItsItems()
    {
        HUDBagPack bag = BuildBag();
        // Six full stacks and one of 90: room for 9 more tomatoes only.
        Assert.True(bag.addItemToHDU(Crop, "RedShroom", 7 * Max - 9));

        Assert.False(bag.addItemToHDU(Crop, "RedShroom", 10));
        Assert.False(bag.addItemToHDU(Crop, "BlueShroom", 1));
        for (int i = 0; i < 6; i++)
        {
            AssertSlot(bag, i, Crop, "RedShroom", Max);
        }
        AssertSlot(bag, 6, Crop, "RedShroom", Max - 9);
        AssertEmpty(bag, 7, HUDBagPack.SECOND_BAG_START);

        Assert.True(bag.addItemToHDU(Crop, "RedShroom", 9));
        AssertSlot(bag, 6, Crop, "RedShroom", Max);
    }

    [Fact]
    public void EachBagTakesItsTypesFromItsFirstSlotUpToItsSize()
    {
        HUDBagPack bag = BuildBag(firstBagSize: 9, secondBagSize: 8);

        Assert.True(bag.addItemToHDU(Rock, "Stone", 5));
        AssertSlot(bag, HUDBagPack.SECOND_BAG_START, Rock, "Stone", 5);
        AssertEmpty(bag, 0);

        // First bag: slots 0-8 open, 9-13 locked; the second bag's free slots never take a crop.
        Assert.True(bag.addItemToHDU(Crop, "RedShroom", 9 * Max));
        Assert.False(bag.addItemToHDU(Crop, "RedShroom", 1));
        AssertSlot(bag, 8, Crop, "RedShroom", Max);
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
        Assert.True(bag.addItemToHDU(Crop, "RedShroom", Max + 21));
        Assert.True(bag.addItemToHDU(Crop, "BlueShroom", 3, 80));
        Assert.True(bag.addItemToHDU(Rock, "Stone", 7));
        bag.hudItems[0].NoOfItem = 0;   // the first stack used up: an empty slot before the others
        bag.currentSelected = 2;
        bag.SaveData();
        Assert.True(File.Exists(Path.Combine(dataPath, "Farm", "HUDBagPack.ms")));

        SceneManager.LoadScene("MenuScreen");   // the game session ends with its bag
        EngineLoop.Run(2);
        HUDBagPack loaded = OpenBag();

        Assert.NotSame(bag, loaded);
        Assert.Equal(10, loaded.FirstBagSize);
        Assert.Equal(HUDBagPack.BAG_DEFAULT_SIZE, loaded.SecondBagSize);
        Assert.Equal(2, loaded.currentSelected);
        AssertEmpty(loaded, 0, 3, HUDBagPack.SECOND_BAG_START + 1);
        AssertSlot(loaded, 1, Crop, "RedShroom", 21);
        AssertSlot(loaded, 2, Crop, "BlueShroom", 3, 80);
        AssertSlot(loaded, HUDBagPack.SECOND_BAG_START, Rock, "Stone", 7);
        Assert.Same(loaded.hudItems[2], loaded.currentSelectedHUDItem);
    }
}
