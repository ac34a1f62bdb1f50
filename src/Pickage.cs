using UnityEngine;
using UnityEngine.SceneManagement;

public class Pickage : BasicObject {
    public override void primaryAction(string action) {
        Vector2 worldPosition = (Vector2)GameManager.mainCameraMousePosition;
        GameObject vaccuumEffect = GameObject.Instantiate(Resources.Load<GameObject>("Animation/Vaccuum Effect"));
        vaccuumEffect.transform.parent = GameManager.mainTileMap ? GameManager.mainTileMap.transform : null;   // none on the Tiled farm
        // Flooring drops the fraction to snap onto the tile, so x 3.7 gives 3.5 and x -2.3 gives
        // -2.5, the horizontal middle of that tile.
        vaccuumEffect.transform.localPosition = new Vector2(Mathf.FloorToInt(worldPosition.x) + 0.5f, Mathf.FloorToInt(worldPosition.y) + 0.2f);
        vaccuumEffect.transform.localScale = Vector3.one;
        print("Pickage === action");

        if(SceneManager.GetActiveScene().name.Equals("Framing_Area")){
            X_UniTMX.Tile targetTile = Player.intance.getPlayerActionTile();
            if(targetTile != null && targetTile.hasObject == true){
                targetTile.basicObject.primaryAction("Pickage");
            }
        }else{
            Vector2? targetObjectPosition = Player.intance.getPlayerActionPosition();
            if(targetObjectPosition == null) return;   // no highlighted cell
            // A zero direction makes the box cast test only the quarter-size box centred in the
            // target tile.
            RaycastHit2D[] hitArray = Physics2D.BoxCastAll((Vector2)targetObjectPosition + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0f, Vector2.zero);
            // Hits are walked from the end of the array backward, so the last hit returned gets
            // the first chance to take the action.
            for(int i = hitArray.Length - 1; i > -1; i--){
                print(hitArray[i].collider.tag);
                if(hitArray[i].collider.CompareTag("Water")  != true && hitArray[i].collider.GetComponent<BasicObject>() != null){
                    // 해당 위치 오브젝트에게 주체를 전달해줌 
                    hitArray[i].collider.GetComponent<BasicObject>().primaryAction("Pickage");
                    // Stop after the first object hit that is not water (a collider without an
                    // object, as a plot for sale, is passed by) so only one object receives the
                    // action.
                    break;
                }else {
                    Debug.Log("test>>");
                }
            }
        }
    }
}
