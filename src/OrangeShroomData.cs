/*
 * Serializable record with a single integer quantity field.
 */
using UnityEngine;

[System.Serializable]
public class OrangeShroomData
{
    public int quantity;
}
