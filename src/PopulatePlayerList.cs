/*
 * Builds the save-selection list. Start reads every file in the User folder under the persistent
 * data path, deserializes each one as GameData, and appends its fields to parallel lists. Index i
 * in each of those lists, in files and in buttons then refers to the same save. Populate
 * instantiates one prefab entry per save, and DeleteFile uses that shared index to remove both the
 * file and its entry.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class PopulatePlayerList : MonoBehaviour {
    public GameObject prefab;
    public List<string> playerName;
    public List<string> playerSession;
    public List<string> playerCoin;
    public List<string> playerLocation;
    public List<string> Frishies;
    public List<string> Smellos;
    public List<string> Trader;
    public List<string> Weedles;
    public List<string> Pirate;
    public List<string> Zores;
    public List<GameObject> buttons;
    public string[] files;

    void Start() {
        playerName = new List<string>();
        playerSession = new List<string>();
        playerCoin = new List<string>();
        string folder = Application.persistentDataPath + "//User";
        files = Directory.GetFiles(folder);
        foreach (string path in files) {
            FileStream file;
            if (File.Exists(path)) {
                file = File.OpenRead(path);
            } else {
                Debug.LogError("File not found");
                // If a listed path is gone before it is opened, the whole method returns, so
                // Populate never runs and no entries are shown.
                return;
            }
            Debug.Log(path);
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveBinder(typeof(GameData));
            // The binder, built with the GameData type, is set before Deserialize, and the cast
            // expects each file to hold one GameData object.
            GameData data = (GameData)formatter.Deserialize(file);
            file.Close();
            Debug.Log("session>>>" + data.session);
            Debug.Log("playername>>>" + data.playername);
            Debug.Log("year>>>" + data.Coin);
            Debug.Log("Frishie>>>" + data.Frishie);
            Debug.Log("Smello>>>" + data.Smello);
            Debug.Log("Trader>>>" + data.Trader);
            // All ten lists are appended in the same order for each file, which keeps them aligned
            // with files by index.
            playerName.Add(data.playername);
            playerSession.Add(data.session);
            playerCoin.Add(data.Coin);
            playerLocation.Add(data.playerlocation);
            Frishies.Add(data.Frishie);
            Smellos.Add(data.Smello);
            Trader.Add(data.Trader);
            Weedles.Add(data.Weedle);
            Pirate.Add(data.Pirate);
            Zores.Add(data.Zore);
        }
        Populate();
    }

    void Update() {
    }

    void Populate() {
        for (int i = 0; i < playerName.Count; i++) {
            GameObject entry = Instantiate(prefab, transform);
            // MyButton is looked up under the entry's first Button, so the prefab must have one
            // there.
            MyButton myButton = entry.GetComponentInChildren<Button>().GetComponentInChildren<MyButton>();
            myButton.playername.text = playerName[i];
            myButton.Session.text = playerSession[i];
            myButton.Coin.text = playerCoin[i];
            myButton.playerScene = playerLocation[i];
            myButton.Frishies.text = Frishies[i];
            myButton.Smellos.text = Smellos[i];
            myButton.Trader.text = Trader[i];
            myButton.Weedles.text = Weedles[i];
            myButton.Pirate.text = Pirate[i];
            myButton.Zores.text = Zores[i];
            // fileIndex equals the position in files, and DeleteFile later receives it.
            myButton.fileIndex = i;
            buttons.Add(entry);
        }
        moveFileToTop();
    }

    public void moveFileToTop() {
        for (int i = 0; i < playerName.Count; i++) {
            // Each match is moved to the front in turn, so with names A, B, A and a stored A, the
            // entry at index 2 ends up on top.
            if (PlayerPrefs.GetString("newgame").Equals(playerName[i])) {
                buttons[i].transform.SetAsFirstSibling();
            }
        }
    }

    public void DeleteFile(int deleteIndex) {
        File.Delete(files[deleteIndex]);
        GameObject entry = buttons[deleteIndex];
        buttons[deleteIndex] = null;   // the entries keep their indexes, as files does, until the screen reloads
        Destroy(entry);
    }
}
