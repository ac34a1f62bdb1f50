/*
 * Seeds a scene with preset objects the first time it starts for the current game version. It sets
 * the PlayerPrefs flag ObjectCreated_<scene>_<version>, then spawns each ObjectOnTile entry
 * through GameManager at its tile, using the basicType and basicId of its BasicObject. A non-empty
 * loadString is passed to the new object's setSavaString. Framing_Area uses createObjectOnTile;
 * other scenes use createObjectOnTileM, and only when tileMap is assigned. CreateObject separately
 * instantiates a prefab from Resources under the tileMap.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

public class ObjectCreator : MonoBehaviour
{
    public List<ObjectOnTile> firstTimeCreateObjects;
    public Tilemap tileMap;



    // Start is called before the first frame update
    void Start()
    {
        // The flag is written before any object is made, so later starts of this scene with the
        // same version skip seeding; a new currentGameVersion gives a fresh key and seeds again.
        if (PlayerPrefs.GetInt("ObjectCreated_" + SceneManager.GetActiveScene().name + "_" + GameManager.currentGameVersion, 0) == 0)
        {
            PlayerPrefs.SetInt("ObjectCreated_" + SceneManager.GetActiveScene().name + "_" + GameManager.currentGameVersion, 1);
            if (SceneManager.GetActiveScene().name == "Framing_Area")
            {
                for (int i = 0; i < firstTimeCreateObjects.Count; i++)
                {

                    GameObject createdObject = GameManager.createObjectOnTile(
                        firstTimeCreateObjects[i].tilePos,
                        firstTimeCreateObjects[i].basicObject.basicType,
                        firstTimeCreateObjects[i].basicObject.basicId
                        );
                    // An empty loadString leaves the spawned object in its prefab state; otherwise
                    // the string is handed to its BasicObject as saved state.
                    if (!firstTimeCreateObjects[i].loadString.Equals(string.Empty))
                    {

                        if (createdObject.GetComponent<BasicObject>() != null)
                        {
                            createdObject.GetComponent<BasicObject>().setSavaString(firstTimeCreateObjects[i].loadString);
                        }

                    }





                }
            }
            else
            {
                if (tileMap != null)
                {
                    for (int i = 0; i < firstTimeCreateObjects.Count; i++)
                    {
                        GameObject createdObject = GameManager.createObjectOnTileM(
                              firstTimeCreateObjects[i].tilePos,
                              firstTimeCreateObjects[i].basicObject.basicType,
                              firstTimeCreateObjects[i].basicObject.basicId
                              );



                        if (!firstTimeCreateObjects[i].loadString.Equals(string.Empty))
                        {

                            if (createdObject.GetComponent<BasicObject>() != null)
                            {
                                createdObject.GetComponent<BasicObject>().setSavaString(firstTimeCreateObjects[i].loadString);
                            }

                        }





                    }
                }
            }
        }


    }

    // Update is called once per frame
    void Update()
    {

    }

    public GameObject CreateObject(Vector2 position, string objectType, string ObjectId)
    {



        GameObject newObject = null;
        // Loads the prefab from Resources under the path type/id; if the prefab is missing, null
        // is returned.
        GameObject orignalObject = Resources.Load<GameObject>(objectType + "/" + ObjectId);
        if (orignalObject != null)
        {

            // Flips y to place the object in local space under tileMap, so (3, 2) becomes local
            // (3, -2).
            position.y = -position.y;
            newObject = Instantiate(orignalObject, tileMap.transform);
            newObject.transform.localScale = Vector2.one;
            newObject.transform.localPosition = position;
            if (newObject.GetComponent<SpriteRenderer>() != null)
            {
                // Every created sprite gets the fixed sorting order 40.
                newObject.GetComponent<SpriteRenderer>().sortingOrder = 40;
            }

        }


        return newObject;

    }
}
[System.Serializable]
public class ObjectOnTile
{
    /// <summary>
    /// Only its basicType and basicId are read here, to name the object to spawn.
    /// </summary>
    public BasicObject basicObject;
    public Vector2 tilePos;
    [TextAreaAttribute]
    public string loadString;
}
