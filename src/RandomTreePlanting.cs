/*
 * Fills a scene with randomly placed trees and other objects once per scene and stored game
 * version. Start checks a PlayerPrefs flag keyed by both of these, and sets it before planting so
 * later loads skip the step. Planting first destroys existing trees, seeds, rocks, grass and
 * roots. Each RandomTreePlanter then scatters objects over its own tile rectangle, avoiding the
 * shared restriction areas.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using X_UniTMX;

public class RandomTreePlanting : MonoBehaviour
{
    public RestrictionArea[] restrictionArea;
    public RandomTreePlanter[] treePlanter;

    private void Start()
    {
        // GameVersion defaults to 0 when unset, so the key ends in "_0" until a version is stored.
        if (PlayerPrefs.GetInt("RandomTreePlanted_"+SceneManager.GetActiveScene().name+"_"+PlayerPrefs.GetInt("GameVersion", 0),0) == 0)
        {
            PlayerPrefs.SetInt("RandomTreePlanted_" + SceneManager.GetActiveScene().name + "_" + PlayerPrefs.GetInt("GameVersion", 0), 1);
            print("Planting Random Tree . . .");
            plantingTree();
        }
    }

    [ContextMenu("plantingTree")]
    void plantingTree()
    {
        // Clearing first means a rerun from the context menu replaces the earlier layout instead
        // of adding to it.
        ClearAllTree();
        for (int i = 0; i < treePlanter.Length; i++)
        {
            treePlanter[i].PlantRandomTree(restrictionArea);
        }
    }

    [ContextMenu("ClearAllTree")]
    void ClearAllTree()
    {
        Tree[] trees = FindObjectsOfType<Tree>();
        for (int i = 0; i < trees.Length; i++)
        {
            Destroy(trees[i].gameObject);
        }

        Seed[] seeds = FindObjectsOfType<Seed>();
        for (int i = 0; i < seeds.Length; i++)
        {
            Destroy(seeds[i].gameObject);
        }

        Rock[] rocks = FindObjectsOfType<Rock>();
        for (int i = 0; i < rocks.Length; i++)
        {
            Destroy(rocks[i].gameObject);
        }

        Grass[] grasses = FindObjectsOfType<Grass>();
        for (int i = 0; i < grasses.Length; i++)
        {
            Destroy(grasses[i].gameObject);
        }

        TreeRoot[] roots = FindObjectsOfType<TreeRoot>();
        for (int i = 0; i < roots.Length; i++)
        {
            Destroy(roots[i].gameObject);
        }
    }
}

[System.Serializable]
public class RestrictionArea
{
    public int startX;
    public int startY;
    public int endX;
    public int endY;
}

[System.Serializable]
public class RandomTreePlanter
{
    public List<Seed> treeSeeds;
    public List<BasicObject> otherItem;
    public List<int> allowTileId;
    public bool isotherItermPlaced;
    /// <summary>
    /// Number of placement attempts, not of trees: attempts that fail the tree-spacing check still
    /// count.
    /// </summary>
    public int noOfTreeToPlant = 450;
    public int startX;
    public int startY;
    public int endX;
    public int endY;
    /// <summary>
    /// When false, picks that land on an unusable tile are retried instead of counted, so the loop
    /// continues until noOfTreeToPlant picks hit usable tiles.
    /// </summary>
    public bool countFailTile = true;

    public void PlantRandomTree(RestrictionArea[] rArea)
    {
        for (int i = 0; i < noOfTreeToPlant; i++)
        {
            // In Framing_Area every odd-numbered attempt skips the tree and can only place an
            // other item.
            bool isTreeBreakOnX = (SceneManager.GetActiveScene().name.Equals("Framing_Area") && i % 2 != 0);
            Seed randomTreeType = treeSeeds[Random.Range(0, treeSeeds.Count)];

            int x = Random.Range(startX, endX), y = Random.Range(startY, endY);
            Tile mTile = GameManager.mainLayer.Tiles[x,y];

            if (!checkRestrictionArea(rArea, x, y) && mTile != null && !mTile.hasObject && allowTileId.Contains(mTile.CurrentID))
            {
                // A tree also needs a clear 3x3 neighbourhood; if the spacing check fails, the
                // tile falls through to the other-item branch.
                if (!isTreeBreakOnX && checkTreeValidation(new Vector2(x, y)))
                {
                    GameObject obj = GameManager.createObjectOnTile(mTile, randomTreeType.plantType, randomTreeType.plantId);
                    obj.GetComponent<Plant>().planting();
                    GameDateTime initialBirthDay = new GameDateTime();
                    // Random.Range(1, 3) returns 1 or 2, so half the trees are backdated by 1 to
                    // 29 days and the rest by exactly 31.
                    if (Random.Range(1, 3) == 2)
                        initialBirthDay._dayOfYear -= Random.Range(1, 30);
                    else
                        initialBirthDay._dayOfYear -= 31;

                    // The same date serves as birth, last harvest and last seed, so every timer
                    // starts from the backdated day before the sprite is refreshed.
                    obj.GetComponent<Tree>().birthDate = initialBirthDay;
                    obj.GetComponent<Tree>().lastHarvest = initialBirthDay;
                    obj.GetComponent<Tree>().lastSeedGiven = initialBirthDay;
                    obj.GetComponent<Tree>().updateSprite();

                    // tree with different age

                }
                else if (otherItem.Count > 0 && isotherItermPlaced)
                {
                    int index = Random.Range(0, otherItem.Count);
                    GameManager.createObjectOnTile(mTile, otherItem[index].basicType, otherItem[index].basicId);
                }
            }
            else
            {
                if (!countFailTile)
                    i--;
            }

        }
    }

    /// <summary>
    /// Checks columns x-1 to x+1 and rows y-2 to y; for tile (10, 20) that is x 9 to 11 and y 18 to
    /// 20. A null tile counts as free.
    /// </summary>
    public bool checkTreeValidation(Vector2 tilepos)
    {
        tilepos.x--;
        tilepos.y -= 2;
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (GameManager.mainLayer.Tiles[tilepos.x + i, tilepos.y + j] != null && GameManager.mainLayer.Tiles[tilepos.x + i, tilepos.y + j].hasObject)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Rect.Contains treats the max edges as outside, so an area from 0,0 to 5,5 includes (4,4) but
    /// not (5,5). An empty array restricts nothing.
    /// </summary>
    public bool checkRestrictionArea(RestrictionArea[] rArea, int x, int y)
    {
        for (int i = 0; i < rArea.Length; i++)
        {
            Rect rArea_rect = Rect.MinMaxRect(rArea[i].startX, rArea[i].startY, rArea[i].endX, rArea[i].endY);
            if (rArea_rect.Contains(new Vector2(x, y)))
            {
                return true;
            }
        }
        return false;
    }
}
