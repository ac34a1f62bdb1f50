using UnityEngine;

/// <summary>
/// Removes its own GameObject once waitTime seconds have passed after Start.
/// </summary>
public class destroySelf : MonoBehaviour
{
    public float waitTime;
    // Start is called before the first frame update
    void Start()
    {
        // Invoke looks the method up by name, so renaming killself silently breaks this.
        Invoke("killself", waitTime);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void killself()
    {
        Destroy(this.gameObject);
    }
}
