/*
 * Keeps this object alive across scene loads and, when Steamworks is initialized, records the
 * player's persona name and Steam ID once at start; otherwise both fields keep their defaults.
 */
using UnityEngine;
using Steamworks;
using UnityEngine.SceneManagement;

public class steamControl : MonoBehaviour
{
    public string steamname;
    public CSteamID steamID;

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        if (SteamManager.Initialized)
        {
            steamname = SteamFriends.GetPersonaName();
            steamID = SteamUser.GetSteamID();
            print("This player: " + steamID);
        }

    }

    // Update is called once per frame
    void Update()
    {
    }
    
}
