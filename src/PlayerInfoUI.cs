using UnityEngine;

/// <summary>
/// Player HUD gauges. waterGunBar is the water tank gauge, filled by the water gun and farming
/// tool from the water left over the tank size; healthBar and energyBar follow the player's
/// health and energy over their maximums.
/// </summary>
public class PlayerInfoUI : MonoBehaviour
{
    public static PlayerInfoUI intance;
    public UISprite waterGunBar;
    public UISprite healthBar, energyBar;

    void Awake()
    {
        if (intance == null)
        {
            intance = this;
        }
    }

    void Update()
    {
        if (Player.intance == null)
        {
            return;
        }
        healthBar.fillAmount = Player.intance.Player_Health / Player.intance.totalPlayerHealth;
        energyBar.fillAmount = Player.intance.Player_Energy / Player.intance.totalPlayerEnergy;
    }
}
