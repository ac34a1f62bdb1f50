/*
 * Refreshes a reputation screen on every frame from PlayerDataManager.intance.playerData. Six race
 * panels show a level and a "current\next" xp text. Eleven vendor entries each show a portrait, a
 * race reputation and the vendor's own reputation. A vendor's portrait turns transparent when that
 * vendor's reputation prints as "00", and stays opaque while no manager exists. Nothing is cached,
 * so changes in the player data appear on the next frame, while the labels keep their last text
 * for as long as the manager is missing.
 */
using UnityEngine;


public class SocialUI : MonoBehaviour
{
    /// <summary>
    /// Race panels, each with a level label and an xp label for one race index. The index each
    /// panel reads is chosen in Update, not by the order of these fields.
    /// </summary>
    [Header("Frishies")]
    public UILabel Frishies_Level;
    public UILabel Frishies_Xp;
    [Header("Zores")]
    public UILabel Zores_Level;
    public UILabel Zores_Xp;
    [Header("Smellos")]
    public UILabel Smellos_Level;
    public UILabel Smellos_Xp;
    [Header("Weedles")]
    public UILabel Weedles_Level;
    public UILabel Weedles_Xp;
    [Header("Trader")]
    public UILabel Trader_Level;
    public UILabel Trader_Xp;
    [Header("Pirate")]
    public UILabel Pirate_Level;
    public UILabel Pirate_Xp;

    /// <summary>
    /// Vendor entries: a portrait whose alpha follows this vendor's reputation, a label for the
    /// race index the vendor is mapped to in Update, and a label for the vendor's own reputation,
    /// looked up under the same name as this header.
    /// </summary>
    [Header("Dagoba")]
    public UI2DSprite Dagoba;
    public UILabel Dagoba_RaceRep;
    public UILabel Dagoba_CharacterRep;

    [Header("Sillion")]
    public UI2DSprite Sillion;
    public UILabel Sillion_RaceRep;
    public UILabel Sillion_CharacterRep;

    [Header("Sarmon")]
    public UI2DSprite Sarmon;
    public UILabel Sarmon_RaceRep;
    public UILabel Sarmon_CharacterRep;

    [Header("Slarah")]
    public UI2DSprite Slarah;
    public UILabel Slarah_RaceRep;
    public UILabel Slarah_CharacterRep;

    [Header("Zaragon")]
    public UI2DSprite Zaragon;
    public UILabel Zaragon_RaceRep;
    public UILabel Zaragon_CharacterRep;

    [Header("Marla")]
    public UI2DSprite Marla;
    public UILabel Marla_RaceRep;
    public UILabel Marla_CharacterRep;

    [Header("Stinky")]
    public UI2DSprite Stinky;
    public UILabel Stinky_RaceRep;
    public UILabel Stinky_CharacterRep;

    [Header("Thornla")]
    public UI2DSprite Thornla;
    public UILabel Thornla_RaceRep;
    public UILabel Thornla_CharacterRep;

    [Header("Trunk")]
    public UI2DSprite Trunk;
    public UILabel Trunk_RaceRep;
    public UILabel Trunk_CharacterRep;

    [Header("Brock")]
    public UI2DSprite Brock;
    public UILabel Brock_RaceRep;
    public UILabel Brock_CharacterRep;

    [Header("Emerald")]
    public UI2DSprite Emerald;
    public UILabel Emerald_RaceRep;
    public UILabel Emerald_CharacterRep;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {


        //Character Rep
        if (PlayerDataManager.intance)
        {
            // Formatting with "00" and comparing to "00" hides the portrait when the reputation
            // would print as zero. A reputation of 0 gives "00" and alpha 0, while 7 gives "07"
            // and alpha 1. The check runs every frame, so the portrait comes back as soon as the
            // value changes.
            if (PlayerDataManager.intance.playerData.PlayerReputationVendor["Dagoba"].ToString("00").Equals("00"))
            {
                // Only the alpha changes; the GameObject stays active.
                Dagoba.GetComponent<UI2DSprite>().alpha = 0;
            }
            else
            {
                Dagoba.GetComponent<UI2DSprite>().alpha = 1;
            }
        }
        else
        {
            // Without a manager the portrait stays fully visible, so every vendor shows before any
            // player data exists.
            Dagoba.GetComponent<UI2DSprite>().alpha = 1;
        }
        if (PlayerDataManager.intance)
        {
            // The other ten vendors follow the same rule, each keyed by its own name in
            // PlayerReputationVendor.
            if (PlayerDataManager.intance.playerData.PlayerReputationVendor["Sillion"].ToString("00").Equals("00"))
            {
                Sillion.GetComponent<UI2DSprite>().alpha = 0;
            }
            else
            {
                Sillion.GetComponent<UI2DSprite>().alpha = 1;
            }
        }
        else
        {
            Sillion.GetComponent<UI2DSprite>().alpha = 1;
        }
        if (PlayerDataManager.intance)
        {
            if (PlayerDataManager.intance.playerData.PlayerReputationVendor["Sarmon"].ToString("00").Equals("00"))
            {
                Sarmon.GetComponent<UI2DSprite>().alpha = 0;
            }
            else
            {
                Sarmon.GetComponent<UI2DSprite>().alpha = 1;
            }
        }
        else
        {
            Sarmon.GetComponent<UI2DSprite>().alpha = 1;
        }
        if (PlayerDataManager.intance)
        {
            if (PlayerDataManager.intance.playerData.PlayerReputationVendor["Slarah"].ToString("00").Equals("00"))
            {
                Slarah.GetComponent<UI2DSprite>().alpha = 0;
            }
            else
            {
                Slarah.GetComponent<UI2DSprite>().alpha = 1;
            }
        }
        else
        {
            Slarah.GetComponent<UI2DSprite>().alpha = 1;
        }
        if (PlayerDataManager.intance)
        {
            if (PlayerDataManager.intance.playerData.PlayerReputationVendor["Zaragon"].ToString("00").Equals("00"))
            {
                Zaragon.GetComponent<UI2DSprite>().alpha = 0;
            }
            else
            {
                Zaragon.GetComponent<UI2DSprite>().alpha = 1;
            }
        }
        else
        {
            Zaragon.GetComponent<UI2DSprite>().alpha = 1;
        }
        if (PlayerDataManager.intance)
        {
            if (PlayerDataManager.intance.playerData.PlayerReputationVendor["Marla"].ToString("00").Equals("00"))
            {
                Marla.GetComponent<UI2DSprite>().alpha = 0;
            }
            else
            {
                Marla.GetComponent<UI2DSprite>().alpha = 1;
            }
        }
        else
        {
            Marla.GetComponent<UI2DSprite>().alpha = 1;
        }
        if (PlayerDataManager.intance)
        {
            if (PlayerDataManager.intance.playerData.PlayerReputationVendor["Stinky"].ToString("00").Equals("00"))
            {
                Stinky.GetComponent<UI2DSprite>().alpha = 0;
            }
            else
            {
                Stinky.GetComponent<UI2DSprite>().alpha = 1;
            }
        }
        else
        {
            Stinky.GetComponent<UI2DSprite>().alpha = 1;
        }
        if (PlayerDataManager.intance)
        {
            if (PlayerDataManager.intance.playerData.PlayerReputationVendor["Thornla"].ToString("00").Equals("00"))
            {
                Thornla.GetComponent<UI2DSprite>().alpha = 0;
            }
            else
            {
                Thornla.GetComponent<UI2DSprite>().alpha = 1;
            }
        }
        else
        {
            Thornla.GetComponent<UI2DSprite>().alpha = 1;
        }
        if (PlayerDataManager.intance)
        {
            if (PlayerDataManager.intance.playerData.PlayerReputationVendor["Trunk"].ToString("00").Equals("00"))
            {
                Trunk.GetComponent<UI2DSprite>().alpha = 0;
            }
            else
            {
                Trunk.GetComponent<UI2DSprite>().alpha = 1;
            }
        }
        else
        {
            Trunk.GetComponent<UI2DSprite>().alpha = 1;
        }
        if (PlayerDataManager.intance)
        {
            if (PlayerDataManager.intance.playerData.PlayerReputationVendor["Brock"].ToString("00").Equals("00"))
            {
                Brock.GetComponent<UI2DSprite>().alpha = 0;
            }
            else
            {
                Brock.GetComponent<UI2DSprite>().alpha = 1;
            }
        }
        else
        {
            Brock.GetComponent<UI2DSprite>().alpha = 1;
        }
        if (PlayerDataManager.intance)
        {
            if (PlayerDataManager.intance.playerData.PlayerReputationVendor["Emerald"].ToString("00").Equals("00"))
            {
                Emerald.GetComponent<UI2DSprite>().alpha = 0;
            }
            else
            {
                Emerald.GetComponent<UI2DSprite>().alpha = 1;
            }
        }
        else
        {
            Emerald.GetComponent<UI2DSprite>().alpha = 1;
        }
        // Labels are written only while the manager exists; otherwise they keep whatever text they
        // had last.
        if (PlayerDataManager.intance)
        {
            // Race index per vendor: Dagoba and Sillion read 5, Sarmon and Slarah 1, Zaragon 4,
            // Marla and Stinky 3, Thornla and Trunk 0, Brock and Emerald 2. Each matches the race
            // panel below that reads the same index, so index 5 is also the Pirate xp, and Zaragon
            // alone shares index 4 with Trader.
            Dagoba_RaceRep.text = PlayerDataManager.intance.playerData.PlayerReputationRacee[5].ToString("00");
            Sillion_RaceRep.text = PlayerDataManager.intance.playerData.PlayerReputationRacee[5].ToString("00");
            Sarmon_RaceRep.text = PlayerDataManager.intance.playerData.PlayerReputationRacee[1].ToString("00");
            Slarah_RaceRep.text = PlayerDataManager.intance.playerData.PlayerReputationRacee[1].ToString("00");
            Zaragon_RaceRep.text = PlayerDataManager.intance.playerData.PlayerReputationRacee[4].ToString("00");
            Marla_RaceRep.text = PlayerDataManager.intance.playerData.PlayerReputationRacee[3].ToString("00");
            Stinky_RaceRep.text = PlayerDataManager.intance.playerData.PlayerReputationRacee[3].ToString("00");
            Thornla_RaceRep.text = PlayerDataManager.intance.playerData.PlayerReputationRacee[0].ToString("00");
            Trunk_RaceRep.text = PlayerDataManager.intance.playerData.PlayerReputationRacee[0].ToString("00");
            Brock_RaceRep.text = PlayerDataManager.intance.playerData.PlayerReputationRacee[2].ToString("00");
            Emerald_RaceRep.text = PlayerDataManager.intance.playerData.PlayerReputationRacee[2].ToString("00");
            // These are the same vendor values that set the portrait alpha above, padded to at
            // least two digits, so 3 shows as "03" and 120 as "120".
            Dagoba_CharacterRep.text = PlayerDataManager.intance.playerData.PlayerReputationVendor["Dagoba"].ToString("00");
            Sillion_CharacterRep.text = PlayerDataManager.intance.playerData.PlayerReputationVendor["Sillion"].ToString("00");
            Sarmon_CharacterRep.text = PlayerDataManager.intance.playerData.PlayerReputationVendor["Sarmon"].ToString("00");
            Slarah_CharacterRep.text = PlayerDataManager.intance.playerData.PlayerReputationVendor["Slarah"].ToString("00");
            Zaragon_CharacterRep.text = PlayerDataManager.intance.playerData.PlayerReputationVendor["Zaragon"].ToString("00");
            Marla_CharacterRep.text = PlayerDataManager.intance.playerData.PlayerReputationVendor["Marla"].ToString("00");
            Stinky_CharacterRep.text = PlayerDataManager.intance.playerData.PlayerReputationVendor["Stinky"].ToString("00");
            Thornla_CharacterRep.text = PlayerDataManager.intance.playerData.PlayerReputationVendor["Thornla"].ToString("00");
            Trunk_CharacterRep.text = PlayerDataManager.intance.playerData.PlayerReputationVendor["Trunk"].ToString("00");
            Brock_CharacterRep.text = PlayerDataManager.intance.playerData.PlayerReputationVendor["Brock"].ToString("00");
            Emerald_CharacterRep.text = PlayerDataManager.intance.playerData.PlayerReputationVendor["Emerald"].ToString("00");

            // Level uses the "0" format, so it has no padding and level 3 shows as "3".
            Frishies_Level.text = PlayerDataManager.intance.playerData.PlayerReputationRaceLevel(1).ToString("0");
            // The "\\" literal is a single backslash, so a race reputation of 7 with the next
            // level at 20 shows as "07\20".
            Frishies_Xp.text = PlayerDataManager.intance.playerData.PlayerReputationRacee[1].ToString("00") + "\\" + PlayerDataManager.intance.playerData.PlayerReputationRaceNextLevelXP(1).ToString("00");
            Zores_Level.text = PlayerDataManager.intance.playerData.PlayerReputationRaceLevel(2).ToString("0");
            Zores_Xp.text = PlayerDataManager.intance.playerData.PlayerReputationRacee[2].ToString("00") + "\\" + PlayerDataManager.intance.playerData.PlayerReputationRaceNextLevelXP(2).ToString("00");
            Smellos_Level.text = PlayerDataManager.intance.playerData.PlayerReputationRaceLevel(3).ToString("0");
            Smellos_Xp.text = PlayerDataManager.intance.playerData.PlayerReputationRacee[3].ToString("00") + "\\" + PlayerDataManager.intance.playerData.PlayerReputationRaceNextLevelXP(3).ToString("00");
            // The panels do not follow index order: Weedles reads index 0, while Trader and Pirate
            // read 4 and 5. Changing a panel's index means checking the vendor rows above that
            // share it.
            Weedles_Level.text = PlayerDataManager.intance.playerData.PlayerReputationRaceLevel(0).ToString("0");
            Weedles_Xp.text = PlayerDataManager.intance.playerData.PlayerReputationRacee[0].ToString("00") + "\\" + PlayerDataManager.intance.playerData.PlayerReputationRaceNextLevelXP(0).ToString("00");
            Trader_Level.text = PlayerDataManager.intance.playerData.PlayerReputationRaceLevel(4).ToString("0");
            Trader_Xp.text = PlayerDataManager.intance.playerData.PlayerReputationRacee[4].ToString("00") + "\\" + PlayerDataManager.intance.playerData.PlayerReputationRaceNextLevelXP(4).ToString("00");
            Pirate_Level.text = PlayerDataManager.intance.playerData.PlayerReputationRaceLevel(5).ToString("0");
            Pirate_Xp.text = PlayerDataManager.intance.playerData.PlayerReputationRacee[5].ToString("00") + "\\" + PlayerDataManager.intance.playerData.PlayerReputationRaceNextLevelXP(5).ToString("00");

        }
    }
}
