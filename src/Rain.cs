using UnityEngine;
using UnityEngine.SceneManagement;

public class Rain : MonoBehaviour {

	// Use this for initialization
	public ParticleSystem rain;
	/// <summary>
	/// Rain particles play only while DayCycle reports rain, and none in "Level" scenes; if they
	/// already play, they are left running.
	/// </summary>
	void Start ()
	{
		rain = GetComponent<ParticleSystem>();
		if (DayCycle.RainTime && rain.isPlaying && !SceneManager.GetActiveScene().name.Contains("Level"))
		{
			return;
		}
		if (DayCycle.RainTime && !SceneManager.GetActiveScene().name.Contains("Level"))
		{
			rain.Play();
		}
		else
		{
			rain.Stop();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		rain = GetComponent<ParticleSystem>();
		// The null check on the DayCycle instance stops all rain until one exists.
		if (DayCycle.intance && DayCycle.RainTime && rain.isPlaying)
		{
			return;
		}

		if (DayCycle.intance && DayCycle.RainTime)
			
		{
			// Scenes with "Level" in the name never show rain, even during rain time.
			if (!SceneManager.GetActiveScene().name.Contains("Level"))
			{
			
				rain.Play();
				return;
			}
		}

		if (!DayCycle.intance || !DayCycle.RainTime || SceneManager.GetActiveScene().name.Contains("Level"))
		{
			rain.Stop();
		}
		
	}
}
