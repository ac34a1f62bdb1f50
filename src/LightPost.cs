/*
 * Follows a torch and sets a Light's intensity each frame from the DayCycle hour, using one hour
 * table for Winter, one for Spring and one for every other season. Start also shifts the light by
 * a fixed offset once, two real-time seconds after it begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightPost : MonoBehaviour
{
    int gamehour;
    public Light lights;
    public GameObject Torch;
    public static Lights intance;

    void Start()
    {
        lights = GetComponent<Light>();
        StartCoroutine(OnLight());
    }

    /// <summary>
    /// WaitForSecondsRealtime ignores Time.timeScale, so the delay passes even while game time is
    /// stopped.
    /// </summary>
    IEnumerator OnLight()
    {
        yield return new WaitForSecondsRealtime(2f);
        lights.transform.localPosition += new Vector3(8.37f, 2.85f, -13.52f);
    }
    // Update is called once per frame
    void Update()
    {
        // Copies the torch's world position into this object's local position each frame.
        gameObject.transform.localPosition = Torch.transform.position;
        gamehour = DayCycle.intance.currentDateTime.Hour;
        // The season is matched by its string name; any name other than Winter or Spring uses
        // Other.
        if (DayCycle.intance.currentDateTime.seasonName.ToString() == "Winter")
        {
            Debug.Log("gameDateTimeplayerlight1" + DayCycle.intance.currentDateTime.seasonName.ToString());
            Winter();
        }
        else if (DayCycle.intance.currentDateTime.seasonName.ToString() == "Spring")
        {
            Debug.Log("gameDateTimeplayerlight2" + DayCycle.intance.currentDateTime.seasonName.ToString());
            Spring();
        }
        else
        {
            Other();
        }
    }

    /// <summary>
    /// Hours 6–10 give 5, 11–16 give 0, then 17 gives 4, 18 gives 7, 19 gives 10, and 20 through 5
    /// the next morning give 15.
    /// </summary>
    void Spring()
    {
        if (gamehour > 5 && gamehour < 11)
        {
            lights.intensity = 5;
        }
        else if (gamehour > 10 && gamehour < 17)
        {
            lights.intensity = 0;
        }
        else if (gamehour == 17)
        {
            lights.intensity = 4;
        }
        else if (gamehour == 18)
        {
            lights.intensity = 7;
        }
        else if (gamehour == 19)
        {
            lights.intensity = 10;
        }
        else if (gamehour == 20)
        {
            lights.intensity = 15;
        }
        else
        {
            lights.intensity = 15;
        }
    }

    /// <summary>
    /// Same shape as Spring but dimmer: 6–10 give 2, 11–16 give 0, 17 gives 2, 18 gives 5, 19 gives
    /// 8, and all other hours give 13.
    /// </summary>
    void Other()
    {
        if (gamehour > 5 && gamehour < 11)
        {
            lights.intensity = 2;
        }
        else if (gamehour > 10 && gamehour < 17)
        {
            lights.intensity = 0;
        }
        else if (gamehour == 17)
        {
            lights.intensity = 2;
        }
        else if (gamehour == 18)
        {
            lights.intensity = 5;
        }
        else if (gamehour == 19)
        {
            lights.intensity = 8;
        }
        else if (gamehour == 20)
        {
            lights.intensity = 13;
        }
        else
        {
            lights.intensity = 13;
        }
    }

    /// <summary>
    /// Hour 18 matches no branch before the else, so it and every hour from 19 through 5 give 5;
    /// 6–10 and 17 give 2, and 11–16 give 0.
    /// </summary>
    void Winter()
    {
        if (gamehour > 5 && gamehour < 11)
        {
            lights.intensity = 2;
        }
        else if (gamehour > 10 && gamehour < 17)
        {
            lights.intensity = 0;
        }
        else if (gamehour == 17)
        {
            lights.intensity = 2;
        }
        else if (gamehour > 18 && gamehour < 24)
        {
            lights.intensity = 5;
        }
        else
        {
            lights.intensity = 5;
        }

    }
}
