/*
 * Serializable data shaped as a map holding one tile layer, whose tiles carry coordinates, two
 * dates, three flags and an int tilled.
 */
using System;


[System.Serializable]
class FDataMap
{
    public FDataTileLayer tileLayer;
}

[System.Serializable]
class FDataTileLayer
{
    public FDataTile[] tiles;
}

[System.Serializable]
class FDataTile
{
    public int x;
    public int y;
    public int waterDate;
    public int plaughDate;
    public bool hasGrass;
    public bool fertilize;
    public bool hasCrop;
    public int tilled;
}
