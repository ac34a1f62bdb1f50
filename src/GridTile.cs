/*
 * Holds references to two tiles and three tilemaps; its Awake and Update are empty, so it does
 * nothing itself.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class GridTile : MonoBehaviour
{
    public TileBase winterTile;
    public Tilemap grassLayer,springLayer,winterLayer;

    public TileBase springTile;
    void Awake()
    {
        
    }

    void Update()
    {

    }
}
