/*
 * Places randomly picked objects from otherItem on random cells from availablePlaces, skipping any
 * cell already in the used-positions list shared through RandomRockPlanting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
[Serializable]
public class RandomRockPlanter
{
    public List<BasicObject> otherItem;
    public int noOfOtherItem;
    public bool isotherItermPlaced;
    public int startX;
    public int startY;
    public int endX;
    public int endY;
    public bool countFailTile = true;
    public void PlantRandomRock(Tilemap tileMap,RestrictionArea[] rArea,List<Vector3Int> availablePlaces)
    {
        if (otherItem.Count > 0)
        {
            if (isotherItermPlaced)
            {
                // Each pass is one attempt; a taken cell is skipped, not retried, so fewer than
                // noOfOtherItem objects may be placed.
                for(int i=0;i< noOfOtherItem; i++)
                {
                    Vector3Int pos = availablePlaces[UnityEngine.Random.Range(0, availablePlaces.Count)];
                    Vector2 v = new Vector2(pos.x, pos.y);
                    if (RandomRockPlanting.usedPlaces.IndexOf(v) == -1)
                    {
                        // Integer Random.Range excludes its upper bound, so rand is a valid index.
                        int rand = UnityEngine.Random.Range(0, otherItem.Count);
                        GameObject go = GameManager.createObjectOnTileM(v, otherItem[rand].basicType, otherItem[rand].basicId);
                        // Recording the cell keeps later attempts off it.
                        RandomRockPlanting.usedPlaces.Add(v);
                        
                    }
                }
            }
        }
        
    }

}
