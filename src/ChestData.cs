/*
 * Wraps a single string array, itemData, in a plain class with no behaviour.
 */
using UnityEngine;


public class chestData
{
    public string[] itemData;
}
