/*
 * Each frame, hides the PlayerDataManager singleton's GameObject while one of four named scenes is
 * active and shows it in any other scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerPrefabController : MonoBehaviour
{
    
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (
            SceneManager.GetActiveScene().name.Equals("MenuScreen") ||
            SceneManager.GetActiveScene().name.Equals("ContinueGame") ||
            SceneManager.GetActiveScene().name.Equals("Username") ||
            SceneManager.GetActiveScene().name.Equals("UsernameStory")
            )
        {
            // Skips frames where no manager instance is set, so these scenes can run without one.
            if (PlayerDataManager.intance)
                PlayerDataManager.intance.gameObject.SetActive(false);
		}
		else
        {
            if (PlayerDataManager.intance)
                PlayerDataManager.intance.gameObject.SetActive(true);
        }
    }
}
