/*
 * Tracks empty main-layer cells across saves and changes them after enough in-game days. Start
 * waits for the day cycle to load, then reads a per-level file holding Base64-encoded JSON. It
 * drops entries whose cell now holds an object. Entries at least three days old are set to tile
 * 188, sometimes with a random object spawned on them. SaveData adds any qualifying cells not yet
 * tracked, stamps them with the current day and writes the whole list back in the same encoding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using X_UniTMX;
[Serializable]
public class DataAutoGrass
{
    public DataAutoGrassTile[] tiles;
}
[Serializable]
public class DataAutoGrassTile
{
    public int x, y, day;
}
public class AutoGrass : MonoBehaviour
{
    /// <summary>
    /// Tracked cells with their recorded day; Start fills it from disk and SaveData appends to it
    /// before writing it back.
    /// </summary>
    public List<DataAutoGrassTile> dataGrass;
    public List<int> autoTiles = new List<int>();
    public static AutoGrass intance;
    public List<BasicObject> randomSpwnObjects;
    IEnumerator Start()
    {
        intance = this;
        dataGrass = new List<DataAutoGrassTile>();
        // The map's saved changes load once the day has; regrowing before them was undone by them.
        yield return new WaitUntil(() => DayCycle.intance.hasLoaded);
        yield return null;
        // This path must match the one SaveData writes.
        string savePath = GameManager.savePath + Path.DirectorySeparatorChar + Application.loadedLevelName + "_AutoGrass.ms";
        if (File.Exists(savePath))
        {
            FileStream fs = File.Open(savePath, FileMode.Open);
            using (StreamReader file = new StreamReader(fs))
            {
                // Reverses SaveData's encoding: Base64 text, then bytes read with
                // Encoding.Default, then JSON.
                var dataComp = JsonUtility.FromJson<DataAutoGrass>(System.Text.Encoding.Default.GetString(System.Convert.FromBase64String(file.ReadToEnd())));
                if (dataComp.tiles.Length > 0)
                    dataGrass.AddRange(dataComp.tiles);
            }
            // Walking backwards keeps RemoveAt from shifting entries not yet visited.
            for (int i = dataGrass.Count-1; i >=0; i--)
            {
                // A cell that now holds an object is dropped without being changed.
                if (GameManager.mainLayer.Tiles[dataGrass[i].x, dataGrass[i].y].hasObject)
                {
                    dataGrass.RemoveAt(i);
                }
                else if (DayCycle.intance.currentDateTime.getDayFromStart() - dataGrass[i].day >= 3)
                {
                    // Reached once three or more days have passed: an entry recorded on day 10
                    // changes on day 13 but not on day 12.
                    GameManager.mainLayer.SetTile(dataGrass[i].x, dataGrass[i].y, 188);
                    // Integer Range excludes its upper bound, so it yields 1 to 4 and the spawn
                    // happens on 2 of those 4 values.
                    if(randomSpwnObjects.Count > 0 && UnityEngine.Random.Range(1,5) <= 2)
                    {
                        var id = UnityEngine.Random.Range(0, randomSpwnObjects.Count);
                        GameManager.createObjectOnTile(new Vector2(dataGrass[i].x, dataGrass[i].y), randomSpwnObjects[id].basicType, randomSpwnObjects[id].basicId);
                    }
                    // Changed entries are removed so they are not handled again.
                    dataGrass.RemoveAt(i);
                }
            }
        }
    }
    public void SaveData()
    {
        TileLayer layer = GameManager.mainLayer;
        List<int> possibleAutoGrass = new List<int>();
        // A tile's ID must be both in this list and in autoTiles for the cell to be tracked.
        possibleAutoGrass.Add(188);
        possibleAutoGrass.Add(1);
        possibleAutoGrass.Add(856);
        possibleAutoGrass.Add(832);
        possibleAutoGrass.Add(833);
        possibleAutoGrass.Add(834);
        possibleAutoGrass.Add(835);

        for(int x = 0; x < layer.Tiles.Width; x++)
        {
            for(int y = 0; y < layer.Tiles.Height; y++)
            {
                if(layer.Tiles[x,y] != null)
                {
                    if(!layer.Tiles[x, y].hasObject && possibleAutoGrass.Contains(layer.Tiles[x, y].CurrentID) && autoTiles.Contains(layer.Tiles[x,y].CurrentID))
                    {
                        // Cells already tracked keep their original day, so saving again does not
                        // restart their count; no entries are removed here.
                        if (dataGrass.Find(obj => obj.x == x && obj.y == y) == null)
                        {
                            DataAutoGrassTile newTile = new DataAutoGrassTile();
                            newTile.x = x;
                            newTile.y = y;
                            newTile.day = DayCycle.intance.currentDateTime.getDayFromStart();
                            dataGrass.Add(newTile);
                        }
                    }
                }
            }
        }
        var saveFilePath = "";
        saveFilePath = GameManager.savePath + Path.DirectorySeparatorChar + Application.loadedLevelName + "_AutoGrass.ms";
        // FileMode.Create replaces any earlier file, so the full list is written each time.
        FileStream fs = new FileStream(saveFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
        var dataSave = new DataAutoGrass();
        dataSave.tiles = dataGrass.ToArray();
        using (StreamWriter file = new StreamWriter(fs))
        {
            file.WriteLine(System.Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(JsonUtility.ToJson(dataSave))));
        }
        fs.Close();
    }
}
