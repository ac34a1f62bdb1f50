/*
 * Serializable record holding a single star core quantity count.
 */
using UnityEngine;

[System.Serializable]
public class StarCoreData {
    public int quantity;
}
