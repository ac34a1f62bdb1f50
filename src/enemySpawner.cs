/*
 * Brings a group of child enemies back on a calendar kept by DayCycle. Each frame Update first
 * loads saved state once, then asks checkTime whether the season name is in mySeasons and the date
 * has reached spawnDate. On the first such frame setObjects activates every enemy at full health
 * and spawnDate moves 1 or 2 days ahead, rolling into the next season. saveEnemyStates and
 * loadEnemyStates share one per-scene text file, written on OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using System.IO;


[System.Serializable]
public class enemySpawner : MonoBehaviour
{
    public int spawnDate;
    public int spawnSeason;
    public List<GameObject> myEnemies;
    public string[] mySeasons = { "Spring", "Summer", "Winter", "Fall", "Odd" };
    public string[] myDays = { "Mon", "Tue", "Wed", "Thur", "Fri", "Sat", "Sun" };
    public bool myTrigger;
    public bool hasSpawned = false;
    public bool hasLoaded;

    public static enemySpawner instance;
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        if(transform.childCount > 0)
        {
            // Appends every child object to myEnemies, in child order as it stands at Start.
            getObjects();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // hasLoaded is set even when no save file exists, so the file check runs at most once
        // after the save path and scene name are available.
        if (!hasLoaded && !GameManager.savePath.Equals(string.Empty))
        {
            if (!SceneManager.GetActiveScene().name.Equals(string.Empty))
            {
                if (File.Exists(GameManager.savePath + "/" + SceneManager.GetActiveScene().name + "_Enemies.ms"))
                {

                    loadEnemyStates();
                }
                hasLoaded = true;
            }
        }
        if (DayCycle.intance)
        {
            myTrigger = checkTime();
        }
        if(myTrigger && !hasSpawned)
        {
            setObjects(true);
            // Random.Range with ints excludes the maximum, so the step is 1 or 2. Example:
            // spawnDate 28 in a 28-day season becomes 29 or 30, then 1 or 2 in the next season.
            spawnDate += Random.Range(1, 3);
            hasSpawned = true;
            print(spawnDate);
            // The rollover only happens while spawnSeason equals the current session, so a date
            // past the end of some other season is left as is.
            if (spawnDate > Season.seasons[DayCycle.intance.currentDateTime.currentSession].totalDay && spawnSeason == DayCycle.intance.currentDateTime.currentSession)
            {

                spawnDate -= Season.seasons[DayCycle.intance.currentDateTime.currentSession].totalDay;
                spawnSeason++;
            }
            // Wraps the season index: with 4 seasons, 4 becomes 0.
            if(spawnSeason == Season.seasons.Length)
            {
                spawnSeason = 0;
            }
            
        }
        

    }
    bool checkTime()
    {
        // Compares the date only; the season test goes by name through checkSeason, and
        // spawnSeason plays no part here.
        if (checkSeason() && DayCycle.intance.currentDateTime.Date >= spawnDate) {
            return true;
        }
        else {
            return false;
        }
        
    }
    bool checkSeason()
    {
        for(int i = 0; i<mySeasons.Length; i++)
        {
            if (mySeasons[i].Equals(DayCycle.intance.currentDateTime.seasonName.ToString()))
            {
                return true;
            }
        }
        return false;
    }
    bool checkDay()
    {
        for (int i = 0; i < myDays.Length; i++)
        {
            if (myDays[i].Equals(DayCycle.intance.currentDateTime.Day.ToString()))
            {
                return true;
            }
        }
        return false;
    }
    void setObjects(bool setting)
    {
        for (int i = 0; i < myEnemies.Count; i++)
        {
            myEnemies[i].SetActive(setting);
            // killed mirrors the active state, and health is refilled only when the enemies are
            // switched on.
            myEnemies[i].GetComponent<Enemy>().killed = !setting;
            if (!myEnemies[i].GetComponent<Enemy>().killed)
            {
                myEnemies[i].GetComponent<Enemy>().health = myEnemies[i].GetComponent<Enemy>().maxHealth;
            }
        }

    }
    void getObjects()
    {
        for(int i = 0; i<transform.childCount; i++)
        {
            myEnemies.Add(transform.GetChild(i).gameObject);
        }
    }
    public void setSavaString(string s)
    {
        // Read into plain data: JsonUtility makes no new MonoBehaviour.
        DataEnemySpawner jsonObject = JsonUtility.FromJson<DataEnemySpawner>(s);
        // Only the date and season come back from JSON; each enemy's killed flag lives in the save
        // file instead.
        spawnDate = jsonObject.spawnDate;
        spawnSeason = jsonObject.spawnSeason;
    }
    public void saveEnemyStates()
    {
        // File layout: spawnDate, spawnSeason, then one True or False line per child in child
        // order; loadEnemyStates reads the same layout, so the children must keep that count and
        // order.
        string path = GameManager.savePath + "//" + SceneManager.GetActiveScene().name + "_Enemies.ms";

        StreamWriter writer = new StreamWriter(path);
        writer.WriteLine(spawnDate);
        writer.WriteLine(spawnSeason);
        for (int i = 0; i < transform.childCount; i++)
        {
                writer.WriteLine(transform.GetChild(i).GetComponent<Enemy>().killed);
        }
        writer.Close();

    }
    public void loadEnemyStates()
    {


        string path = GameManager.savePath + "//" + SceneManager.GetActiveScene().name + "_Enemies.ms";
        StreamReader reader = new StreamReader(path);

        // int.Parse and bool.Parse throw on a malformed line, and on a missing one, since ReadLine
        // then returns null.
        spawnDate = int.Parse(reader.ReadLine());
        spawnSeason = int.Parse(reader.ReadLine());
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<Enemy>().killed = bool.Parse(reader.ReadLine());
            // Children marked killed are switched off and the others on, so saved deaths survive a
            // scene reload.
            transform.GetChild(i).gameObject.SetActive(!transform.GetChild(i).GetComponent<Enemy>().killed);
            print(transform.GetChild(i).GetComponent<Enemy>().killed);

        }
        reader.Close();



    }
    public string getSaveString()
    {
        enemySpawner save = new enemySpawner();
        save.spawnDate = this.spawnDate;
        save.spawnSeason = this.spawnSeason;

        return JsonUtility.ToJson(save);
    }
    public void OnDestroy()
    {
        // Writes the file whenever this object is destroyed, such as when its scene unloads.
        saveEnemyStates();
    }
}

[System.Serializable]
public class DataEnemySpawner
{
    public int spawnDate;
    public int spawnSeason;
}
