using UnityEngine;

public class Reward_10k : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Held keys count every frame, so gold grows by 10000 per frame while LeftShift is down.
        if (Input.GetKey(KeyCode.LeftShift))
        {
            PlayerDataManager.intance.playerData.PlayerGold += 10000;
            PlayerDataManager.intance.playerData.totalGoldEarned += 10000;
        }
    }


}
