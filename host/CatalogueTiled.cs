// The Tiled farm's prefabs: the water gun and the vacuum (its seeds, crops and trees are the farm's and the woods').
using UnityEngine;

public static partial class Catalogue
{
    static void Tiled()
    {
        Prefab("Tool\\WaterGun", typeof(WaterGun));
        Prefab("Tool\\Vacuum", typeof(Vacuum));
    }
}
