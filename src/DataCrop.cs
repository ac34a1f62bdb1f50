/*
 * Serializable snapshot of one crop's state: type and id, renewal and fertiliser flags, quality,
 * fruit identity, and its birth, watering and harvest dates.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
class DataCrop
{
    public string type;
    public string id;
    public bool isRenewable;
    public bool isFertilize;
    public int quality;
    public int renewableDay;
    public int deathIndex;
    public string fruiteType;
    public string fruiteId;

    public GameDateTime birthDate;
    public GameDateTime lastWatering;
    public GameDateTime lastHarvest;

    public bool isWateredOnBithDay;
}
