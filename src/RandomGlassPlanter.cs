/*
 * Scatters extra objects on random tiles taken from a supplied list of places, recording each used
 * position in the shared Randomglass.usedPlaces list; nothing is placed unless otherItem has
 * entries and isotherItermPlaced is true.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

[System.Serializable]
public class RandomGlassPlanter 
{
 public List<BasicObject>otherItem;
	public int noOfOtherItem;
    public bool isotherItermPlaced;
	public int startX;
	public int startY;
	public int endX;
	public int endY;
	public bool countFailTile = true;

	public void PlantRandomRock(Tilemap tileMap,RestrictionArea[] rArea, List<Vector3Int> availablePlaces)
	{
	 	if(otherItem.Count > 0 && isotherItermPlaced)
		{
		 
			for(int i=0;i< noOfOtherItem;i++)
			{
			 Vector3Int tileV= availablePlaces[UnityEngine.Random.Range(0, availablePlaces.Count)];
			 Vector2 tilePosition = new Vector2(tileV.x,tileV.y);
			   // A pick that lands on an already used position is skipped, not retried, so fewer
			   // than noOfOtherItem objects may be placed.
			   if (Randomglass.usedPlaces.IndexOf(tilePosition) < 0 )
			   {
			    int index= UnityEngine.Random.Range(0, otherItem.Count);
			    GameObject rock =GameManager.createObjectOnTileM( tilePosition,otherItem[index].basicType, otherItem[index].basicId);
				Randomglass.usedPlaces.Add(tilePosition);
			   }
    		}
     }
	}
}
