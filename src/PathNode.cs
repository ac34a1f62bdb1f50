using UnityEngine;

/// <summary>
/// A trigger node on an NPC route; an NPC arriving along one of dirToCheck turns to a random
/// direction from moveDir.
/// </summary>
public class PathNode : MonoBehaviour
{
    public Vector3[] moveDir;
    public Vector3[] dirToCheck;
    public float waitTime;
    public bool dirFirst = false;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }




    public int getMoveDirIndex()
    {
        int rand = 0;

        // Reseeds the global generator from the clock on every call, which also affects every
        // other UnityEngine.Random user.
        Random.seed = (int)System.DateTime.Now.Ticks;
        // The integer range is exclusive at the top, so this returns a valid index; an empty
        // moveDir makes Range return 0, which is out of bounds.
        rand = UnityEngine.Random.Range(0, moveDir.Length);

        return rand;
    }




}
