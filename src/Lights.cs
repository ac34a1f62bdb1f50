/*
 * Drives a scene Light's intensity from the in-game clock and season. Start caches the Light on
 * the same object and starts a coroutine that shifts the light once by a fixed offset after two
 * real-time seconds. Every frame, Update copies the current hour from DayCycle into gamehour. It
 * then runs one of three hour-to-intensity tables: Winter, Spring, or Other, which covers every
 * remaining season and the case where DayCycle is absent.
 */
using System.Collections;
using UnityEngine;

public class Lights : MonoBehaviour
{
    private int gamehour;
    public Light lights;

    public static Lights intance;
    // Start is called before the first frame update
    void Start()
    {
        lights = GetComponent<Light>();
        StartCoroutine(OnLight());
    }

    private IEnumerator OnLight()
    {
        // Real-time wait, so a paused or scaled Time.timeScale does not delay the move.
        yield return new WaitForSecondsRealtime(2);
        lights.transform.Translate(0.5f, 0.5f, -13.52f);

    }
    // Update is called once per frame
    void Update()
    {
        // Without a DayCycle instance, gamehour keeps its last value (0 at first) and the final
        // else below runs Other.
        if(DayCycle.intance)
        {
            gamehour = DayCycle.intance.currentDateTime.Hour;
        }
        if(DayCycle.intance && DayCycle.intance.currentDateTime.seasonName.ToString() == "Winter")
        {
            Winter(); 
        }
        else if(DayCycle.intance && DayCycle.intance.currentDateTime.seasonName.ToString() == "Spring")
        {
            Spring();
        }
        else
        {
            Other();
        }
    }

    /// <summary>
    /// Spring table: hours 6 to 10 give 0.5 and 11 to 16 give 0. Hours 17 to 19 rise through 1, 1.3
    /// and 2, and hour 20 drops to 1.5. Hours 21 to 5 fall to the final else and also get 1.5.
    /// </summary>
    void Spring()
    {
        if (gamehour > 5 && gamehour < 11)
        {
            lights.intensity = 0.5f;

        }
        else if (gamehour > 10 && gamehour < 17)
        {
            lights.intensity = 0f;
        }
        else if (gamehour == 17)
        {
            lights.intensity = 1f;

        }
        else if (gamehour == 18)
        {
            lights.intensity = 1.3f;

        }
        else if (gamehour == 19)
        {
            lights.intensity = 2f;

        }
        else if (gamehour == 20)
        {
            lights.intensity = 1.5f;
        }
        else
        {
            lights.intensity = 1.5f;
        }
    }
    /// <summary>
    /// Table for seasons other than Winter and Spring: 1 in the morning and 0 at midday. The
    /// evening climbs 1, 2.5, 4, 6.5 from 17 to 20, and the night hours 21 to 5 stay at 6.5.
    /// </summary>
    void Other()
    {
        if (gamehour > 5 && gamehour < 11)
        {
            lights.intensity = 1f;

        }
        else if (gamehour > 10 && gamehour < 17)
        {
            lights.intensity = 0f;
        }
        else if (gamehour == 17)
        {
            lights.intensity = 1f;

        }
        else if (gamehour == 18)
        {
            lights.intensity = 2.5f;

        }
        else if (gamehour == 19)
        {
            lights.intensity = 4f;

        }
        else if (gamehour == 20)
        {
            lights.intensity = 6.5f;
        }
        else
        {
            lights.intensity = 6.5f;
        }
    }
    /// <summary>
    /// Hour 18 matches none of these ranges and lands in the final else, so every hour from 18
    /// through 5 gives 2.5.
    /// </summary>
    void Winter()
    {
        if (gamehour > 5 && gamehour < 11)
        {
            lights.intensity = 1f;

        }
        else if (gamehour > 10 && gamehour < 17)
        {
            lights.intensity = 0f;
        }
        else if (gamehour == 17)
        {
            lights.intensity = 1f;

        }
        else if (gamehour > 18 && gamehour < 24)
        {
            lights.intensity = 2.5f;
        }
        else
        {
            lights.intensity = 2.5f;
        }
    }
}
