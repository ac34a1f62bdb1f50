/*
 * Places randomly chosen trees and other objects on a tilemap's free cells, outside restricted
 * rectangles and away from earlier placements. PlantRandomTree does the first fill with aged
 * trees. PlantMoreRandomTrees tops up with young trees when the count of GridObjects-tagged
 * objects drops below the target. Both record every picked cell in the shared
 * RandomTreePlantingNew.usedPlaces list, and checkTreeValidation uses that list to keep a 6x6 gap
 * around each cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

[Serializable]
public class RandomTreePlanterNew
{
    public int noOfTreeToPlant = 450;

    public List<Seed> treeSeeds;
    public List<BasicObject> otherItem;

    public int noOfOtherItem;

    public bool isotherItermPlaced;

    public int startX;
    public int startY;

    public int endX;
    public int endY;
    public List<int> allowTileId;

    public int noOfMoreTreesToPlant = 5;
    public int noOfMoreOtherItem = 5;

    /// <summary>
    /// When false, a pick that lands in a restricted area or on an empty tile is retried instead of
    /// counted as an attempt.
    /// </summary>
    public bool countFailTile = true;

    public void PlantRandomTree(Tilemap tileMap, RestrictionArea[] rArea, List<Vector3Int> availablePlaces)
    {
        for (var i = 0; i < noOfTreeToPlant; i++)
        {
            // In the Framing_Area scene every odd attempt plants nothing but still marks its cell
            // as used, so about half the trees appear.
            var skip = SceneManager.GetActiveScene().name.Equals("Framing_Area") && i%2 != 0;
            var seed = treeSeeds[UnityEngine.Random.Range(0, treeSeeds.Count)];
            var tilepos = availablePlaces[UnityEngine.Random.Range(0, availablePlaces.Count)];
            var tile = tileMap.GetTile(tilepos);
            if (!checkRestrictionArea(rArea, tilepos.x, tilepos.y) && tile != null)
            {
                // The cell is added to usedPlaces below even when no tree is planted here, which
                // still blocks its neighbours.
                if (!skip && checkTreeValidation(tilepos, tileMap))
                {
                    var plantObj = GameManager.createObjectOnTileM(new Vector2(tilepos.x, tilepos.y), seed.plantType, seed.plantId);
                    plantObj.GetComponent<Plant>().planting();

                    // A JSON round trip makes a separate GameDateTime, so moving the birth date
                    // back leaves DayCycle's current date unchanged.
                    var birthDate = JsonUtility.FromJson<GameDateTime>(JsonUtility.ToJson(DayCycle.intance.currentDateTime));
                    // The integer Range(1, 3) returns 1 or 2, an even split: either 1 to 29 days
                    // back or exactly 31 days back.
                    if (UnityEngine.Random.Range(1, 3) == 2)
                    {
                        birthDate._dayOfYear -= UnityEngine.Random.Range(1,30);
                    }
                    else
                    {
                        birthDate._dayOfYear -= 31;
                    }

                    // All three dates start at the birth date, and updateSprite then draws the
                    // tree at the age this gives.
                    plantObj.GetComponent<Tree>().birthDate = birthDate;
                    plantObj.GetComponent<Tree>().lastHarvest = birthDate;
                    plantObj.GetComponent<Tree>().lastSeedGiven = birthDate;
                    plantObj.GetComponent<Tree>().updateSprite();
                }

                RandomTreePlantingNew.usedPlaces.Add(new Vector2(tilepos.x, tilepos.y));
            }
            else if(!countFailTile)
            {
                i--;
            }
        }

        if (otherItem.Count > 0 && isotherItermPlaced)
        {
            // Failed picks are not retried, so fewer than noOfOtherItem objects may be placed.
            for (var i = 0; i < noOfOtherItem; i++)
            {
                var tilepos = availablePlaces[UnityEngine.Random.Range(0, availablePlaces.Count)];
                var tilepos2 = new Vector2(tilepos.x, tilepos.y);
                if (RandomTreePlantingNew.usedPlaces.IndexOf(tilepos2) < 0 && !FarmingGrid.instance.isPositionPlaugh(tilepos)
                    && GameManager.mGridInfo.GetPositionProperty(tilepos, "hasObject", 0) == 0)
                {
                    var index = UnityEngine.Random.Range(0, otherItem.Count);
                    
                    var otherItemObj = GameManager.createObjectOnTileM(tilepos2, otherItem[index].basicType, otherItem[index].basicId);

                    RandomTreePlantingNew.usedPlaces.Add(tilepos2);
                }
            }
        }
    }

    public void PlantMoreRandomTrees(Tilemap tileMap, RestrictionArea[] rArea, List<Vector3Int> availablePlaces)
    {
        var currTreeCount = GameObject.FindGameObjectsWithTag("GridObjects").Length;
        // Every GridObjects-tagged object counts toward the target, not only trees. With the
        // defaults of 450 trees and noOfOtherItem 0, a top-up runs while fewer than 450 exist.
        if (currTreeCount < noOfTreeToPlant + noOfOtherItem)
        {
            // The list passed in is replaced by every non-empty cell in the tilemap's bounds.
            availablePlaces = new List<Vector3Int>();
            foreach (var pos in tileMap.cellBounds.allPositionsWithin)
            {
                var tile = tileMap.GetTile(pos);
                if (tile != null)
                    availablePlaces.Add(pos);
            }

            for (var i = 0; i < noOfMoreTreesToPlant; i++)
            {
                var skip = SceneManager.GetActiveScene().name.Equals("Framing_Area") && i % 2 != 0;
                var seed = treeSeeds[UnityEngine.Random.Range(0, treeSeeds.Count)];
                var tilepos = availablePlaces[UnityEngine.Random.Range(0, availablePlaces.Count)];
                var tile = tileMap.GetTile(tilepos);
                if (!checkRestrictionArea(rArea, tilepos.x, tilepos.y) && tile != null)
                {
                    // Unlike the first fill, this also skips ploughed cells and cells whose
                    // hasObject property is set.
                    if (!skip && checkTreeValidation(tilepos, tileMap) && !FarmingGrid.instance.isPositionPlaugh(tilepos)
                        && GameManager.mGridInfo.GetPositionProperty(tilepos, "hasObject", 0) == 0)
                    {
                        var plantObj = GameManager.createObjectOnTileM(new Vector2(tilepos.x, tilepos.y), seed.plantType, seed.plantId);
                        plantObj.GetComponent<Plant>().planting();
                        var birthDate = JsonUtility.FromJson<GameDateTime>(JsonUtility.ToJson(DayCycle.intance.currentDateTime));
                        // Top-up trees are 1 to 4 days old.
                        birthDate._dayOfYear -= UnityEngine.Random.Range(1,5);
                        plantObj.GetComponent<Tree>().birthDate = birthDate;
                        plantObj.GetComponent<Tree>().lastHarvest = birthDate;
                        plantObj.GetComponent<Tree>().lastSeedGiven = birthDate;
                        plantObj.GetComponent<Tree>().updateSprite();
                    }

                    RandomTreePlantingNew.usedPlaces.Add(new Vector2(tilepos.x, tilepos.y));
                }
                else if (!countFailTile)
                {
                    i--;
                }
            }

            if (otherItem.Count > 0 && isotherItermPlaced)
            {
                for (var i = 0; i < noOfMoreOtherItem; i++)
                {
                    var tilepos = availablePlaces[UnityEngine.Random.Range(0, availablePlaces.Count)];
                    var tilepos2 = new Vector2(tilepos.x, tilepos.y);
                    if (RandomTreePlantingNew.usedPlaces.IndexOf(tilepos2) < 0
                        && !FarmingGrid.instance.isPositionPlaugh(tilepos)
                        && checkTreeValidation(tilepos, tileMap) && GameManager.mGridInfo.GetPositionProperty(tilepos, "hasObject", 0) == 0)
                    {
                        var index = UnityEngine.Random.Range(0, otherItem.Count);
                        var otherItemObj = GameManager.createObjectOnTileM(tilepos2, otherItem[index].basicType, otherItem[index].basicId);

                        RandomTreePlantingNew.usedPlaces.Add(tilepos2);
                    }
                }
            }
        }
    }

    public bool checkTreeValidation(Vector3Int tilepos, Tilemap tileMap)
    {
        // Moves the corner so the scan covers x-1 to x+4 and y+2 down to y-3. For example, (10,10)
        // checks columns 9 to 14 and rows 12 down to 7.
        tilepos.x -= 1;
        tilepos.y += 2;
        for (var x = 0; x < 6; x++)
        {
            for (var y = 0; y < 6; y++)
            {
                // Does a linear search of usedPlaces for each of the 36 cells, so the cost grows
                // with every placement.
                if (RandomTreePlantingNew.usedPlaces.IndexOf(new Vector2(tilepos.x + x, tilepos.y - y)) > -1)
                {
                    return false;
                }
            }
        }

        return true;
    }

    public bool checkRestrictionArea(RestrictionArea[] rArea, int x, int y)
    {
        for (var i = 0; i < rArea.Length; i++)
        {
            // Rect.Contains includes the min edge and excludes the max edge: with startX 0 and
            // endX 10, x=10 lies outside.
            var rect = Rect.MinMaxRect(rArea[i].startX, rArea[i].startY, rArea[i].endX, rArea[i].endY);
            var xy = new Vector2(x, y);
            if (rect.Contains(xy))
            {
                return true;
            }
        }

        return false;
    }
}
