/*
 * Camera that follows the player and can be clamped to a rectangle. Start sets the singleton,
 * shrinks the bounds by half the view's size and spawns the player once if asked. Each frame,
 * Update finds the player if it is missing, then follows and clamps.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    public bool bounds;

    public Vector2 minCamPos, maxCamPos;

    public static CameraController intance;

    public bool isFollowing;
    public float XOffset;
    public float YOffset;

    Vector2 velocity;

    public GameObject playerGO;

    public GameObject PlayerPrefab;

    public GameObject myFarmingArea;

    // Use this for initialization
    void Start () {
        intance = this;
        GameManager.AspectRatio = GetComponent<Camera>().aspect;
        transform.position = new Vector3(0, 0, (-10));

        // The camera has just been put at the origin, so the viewport's top-right corner in world
        // space equals half the view's width and height. This must run before the camera first
        // moves.
        var halfExtents = GetComponent<Camera>().ViewportToWorldPoint(new Vector2(1, 1));

        // Shrinking the limits by the half size keeps the view's edges, not its centre, inside
        // them: limits of -20..20 with a half width of 8 leave the centre -12..12.
        minCamPos.x += halfExtents.x;
        maxCamPos.x -= halfExtents.x;

        minCamPos.y += halfExtents.y;
        maxCamPos.y -= halfExtents.y;

        if(GameManager.willSpawn)
        {
            Instantiate(PlayerPrefab);
            GameManager.willSpawn = false;
        }

        isFollowing = true;
        playerGO = Player.intance != null ? Player.intance.gameObject : null;
        if(playerGO)
        {
            // A smooth time of 0 puts the camera on the offset player position at once.
            var x = Mathf.SmoothDamp(transform.position.x, playerGO.transform.position.x + XOffset, ref velocity.x, 0);
            var y = Mathf.SmoothDamp(transform.position.y, playerGO.transform.position.y + YOffset, ref velocity.y, 0);

            transform.position = new Vector3(x, y, -10);
        }

        if (playerGO != null&& myFarmingArea)
        {
            myFarmingArea.SetActive(true);
        }



    }



    // Update is called once per frame
    void Update () {
        // Until a player exists, each frame only retries the lookup and skips following and
        // clamping.
        if(playerGO == null)
        {
            Debug.Log(Player.intance);
            playerGO = Player.intance != null ? Player.intance.gameObject : null;
            isFollowing = true;
            return;
        }

        if (myFarmingArea)
        {
            myFarmingArea.SetActive(true);
        }
        if (isFollowing)
        {
            var x = Mathf.SmoothDamp(transform.position.x, playerGO.transform.position.x + XOffset, ref velocity.x, 0);
            var y = Mathf.SmoothDamp(transform.position.y, playerGO.transform.position.y + YOffset, ref velocity.y, 0);

            transform.position = new Vector3(x, y, -10);
        }

        // Clamping runs after following, so the bounds win over the player offset.
        if(bounds)
        {
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, minCamPos.x, maxCamPos.x), Mathf.Clamp(transform.position.y, minCamPos.y, maxCamPos.y), -10);
        }
		
	}

    public void cameraLocation()
    {
        var x = Mathf.SmoothDamp(transform.position.x, playerGO.transform.position.x + XOffset, ref velocity.x, 0);
        var y = Mathf.SmoothDamp(transform.position.y, playerGO.transform.position.y + YOffset, ref velocity.y, 0);

        transform.position = new Vector3(x, y, -10);

    }
}
