using UnityEngine;

public class DontWakeDoor : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            // Only sets the flag; nothing here clears it, so it stays true until other code resets
            // it.
            GameManager.intance.noWakeUp = true;
        }
    }
}
