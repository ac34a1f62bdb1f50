using UnityEngine;

/// <summary>
/// Player HUD gauges. waterGunBar is the water tank gauge, filled by the water gun and farming
/// tool from the water left over the tank size.
/// </summary>
public class PlayerInfoUI : MonoBehaviour
{
    public static PlayerInfoUI intance;
    public UISprite waterGunBar;

    void Awake()
    {
        if (intance == null)
        {
            intance = this;
        }
    }
}
