/*
 * Places corner tiles on the "Upper1" layer wherever a cell of the "Main" layer holding a rule's
 * EdgeCornerAddTileID sits next to a tile from that rule's EdgeRemoveTileID. Start stores the
 * instance in _current, looks up both layers by name and runs UpdateMapTile once. UpdateMapTile
 * empties the upper layer. Then, for each rule, it gathers the neighbouring cells that qualify and
 * sets four corner flags for each one from which of its neighbours hold edge tiles. The autoTiles
 * entry whose four flags all match gives the tile placed there.
 */
using System.Collections.Generic;
using UnityEngine;
using X_UniTMX;
[System.Serializable]
public class AutoEdgeDetail
{
	public List<int> EdgeRemoveTileID;
	public int EdgeCornerAddTileID;
	public List<AutoTileDetail> autoTiles;
}
[System.Serializable]
public class AutoTileDetail
{
	public int TileID;
	public bool BottomLeft, TopLeft, TopRight, BottomRight;
}
public class AutoEdgeTileRemove : MonoBehaviour
{
	public TiledMapComponent tileMap;
	public AutoEdgeDetail[] autoEdgeDetail;
	/// <summary>
	/// Set in Start, so it holds whichever instance started last and is null before any has
	/// started.
	/// </summary>
	public static AutoEdgeTileRemove _current;

	TileLayer mainLayer, upperLayer;
	/// <summary>
	/// Scratch flags shared across positions; each position resets all four before setting them.
	/// </summary>
	bool BL, TL, TR, BR;

	void Start()
	{
		_current = this;
		// The layers are looked up by name, so the map must contain layers named exactly "Main"
		// and "Upper1".
		mainLayer = tileMap.TiledMap.GetTileLayer("Main");
		upperLayer = tileMap.TiledMap.GetTileLayer("Upper1");
		UpdateMapTile();
	}
	public void UpdateMapTile()
	{
			//Clear Upper Layer
			for (int x = 0; x < upperLayer.Tiles.Width; x++)
			{
				for (int y = 0; y < upperLayer.Tiles.Height; y++)
				{
					if (upperLayer.Tiles[x, y] != null)
					{
						// Destroying first removes the shown tile; nulling the slot alone would
						// leave its game object in the scene.
						Destroy(upperLayer.Tiles[x,y].TileGameObject);
						upperLayer.Tiles[x, y] = null;
					}
				}
			}
			// The upper layer is cleared once, so every entry in autoEdgeDetail keeps its tiles.
			foreach (AutoEdgeDetail detail in autoEdgeDetail)
			{
				// A cell next to several matching edge tiles is added once per such tile, so it
				// may be looked up and set more than once, always with the same result.
				List<Vector2> positions = new List<Vector2>();
				for (int x = 0; x < mainLayer.Tiles.Width;x++)
				{
					for(int y = 0; y < mainLayer.Tiles.Height; y++)
					{
						if (mainLayer.Tiles[x, y] != null && detail.EdgeRemoveTileID.Contains(mainLayer.Tiles[x, y].CurrentID))
						{
							// All eight neighbours are checked, the diagonal cells as well as the
							// four sides.
							if (isValidPos(x - 1, y + 1) && mainLayer.Tiles[x - 1, y + 1].CurrentID == detail.EdgeCornerAddTileID)
								positions.Add(new Vector2(x - 1, y + 1));
							if (isValidPos(x, y + 1) && mainLayer.Tiles[x, y + 1].CurrentID == detail.EdgeCornerAddTileID)
								positions.Add(new Vector2(x, y + 1));
							if (isValidPos(x + 1, y + 1) && mainLayer.Tiles[x + 1, y + 1].CurrentID == detail.EdgeCornerAddTileID)
								positions.Add(new Vector2(x + 1, y + 1));

							if (isValidPos(x - 1, y) && mainLayer.Tiles[x - 1, y].CurrentID == detail.EdgeCornerAddTileID)
								positions.Add(new Vector2(x - 1, y));
							if (isValidPos(x + 1, y) && mainLayer.Tiles[x + 1, y].CurrentID == detail.EdgeCornerAddTileID)
								positions.Add(new Vector2(x + 1, y));

							if(isValidPos(x-1,y-1) && mainLayer.Tiles[x - 1, y - 1].CurrentID == detail.EdgeCornerAddTileID)
								positions.Add(new Vector2(x - 1, y-1));
							if (isValidPos(x, y - 1) && mainLayer.Tiles[x, y - 1].CurrentID == detail.EdgeCornerAddTileID)
								positions.Add(new Vector2(x, y - 1));
							if (isValidPos(x + 1, y - 1) && mainLayer.Tiles[x + 1, y - 1].CurrentID == detail.EdgeCornerAddTileID)
								positions.Add(new Vector2(x + 1, y - 1));
						}
					}
				}
				foreach(Vector2 pos in positions)
				{
					BL = false;
					BR = false;
					TL = false;
					TR = false;
					// A neighbour at y + 1 sets bottom flags and one at y - 1 sets top flags. A
					// side neighbour sets both corners on its side, a diagonal only one. Example:
					// an edge tile only at (x + 1, y) gives BR and TR true, BL and TL false.
					if (isValidPos(pos.x - 1, pos.y + 1) && detail.EdgeRemoveTileID.Contains(mainLayer.Tiles[pos.x - 1, pos.y + 1].CurrentID))
						BL = true;
					if (isValidPos(pos.x, pos.y + 1) && detail.EdgeRemoveTileID.Contains(mainLayer.Tiles[pos.x, pos.y + 1].CurrentID))
					{
						BL = true;
						BR = true;
					}
					if (isValidPos(pos.x + 1, pos.y + 1) && detail.EdgeRemoveTileID.Contains(mainLayer.Tiles[pos.x + 1, pos.y + 1].CurrentID))
						BR = true;


					if (isValidPos(pos.x - 1, pos.y) && detail.EdgeRemoveTileID.Contains(mainLayer.Tiles[pos.x - 1, pos.y].CurrentID))
					{
						BL = true;
						TL = true;
					}
					if (isValidPos(pos.x + 1, pos.y) && detail.EdgeRemoveTileID.Contains(mainLayer.Tiles[pos.x + 1, pos.y].CurrentID))
					{
						BR = true;
						TR = true;
					}
					if (isValidPos(pos.x - 1, pos.y - 1) && detail.EdgeRemoveTileID.Contains(mainLayer.Tiles[pos.x - 1, pos.y - 1].CurrentID))
						TL = true;
					if (isValidPos(pos.x, pos.y - 1) && detail.EdgeRemoveTileID.Contains(mainLayer.Tiles[pos.x, pos.y - 1].CurrentID))
					{
						TL = true;
						TR = true;
					}
					if (isValidPos(pos.x + 1, pos.y - 1) && detail.EdgeRemoveTileID.Contains(mainLayer.Tiles[pos.x + 1, pos.y - 1].CurrentID))
						TR = true;

					// Find returns the first entry that matches all four flags, so if two entries
					// share a flag set the earlier one wins. If none matches, the cell stays empty
					// on the upper layer.
					AutoTileDetail d = detail.autoTiles.Find(obj => obj.BottomLeft == BL && obj.BottomRight == BR && obj.TopLeft == TL && obj.TopRight == TR);
					if (d != null)
					{
						upperLayer.SetTile(pos.x, pos.y, d.TileID);
					}
				}
			}
	}

	/// <summary>
	/// Index 0 fails the check on both axes, so row 0 and column 0 are never read or given a corner
	/// tile. An empty cell of the main layer fails it too.
	/// </summary>
	private bool isValidPos(float x, float y)
	{
		return (x > 0 && x < mainLayer.Width && y > 0 && y < mainLayer.Height && mainLayer.Tiles[x, y] != null);
	}

}
