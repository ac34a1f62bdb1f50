/*
 * Serializable record of bag slot strings, selected slot and both bag sizes.
 */
using System;

[System.Serializable]
public class DataHUDBagPack
{
    public string[] Items;
    public int currentSelected;
    public int FirstBagSize;
    public int SecondBagSize;
}
