/*
 * Positions building markers and a player marker on a map image by turning tile coordinates into
 * local positions: a map part's first tile is added to a tile offset, x is scaled by
 * mapImagesize.x / tileMapsize.x and shifted by mapOffset.x, and y is scaled the same way but
 * negated. Awake stores the shared instance and places the buildings once, wiring their hover
 * handlers to the information label. Update moves the player marker every frame and refreshes the
 * dust count. Toggling fades the map and blocks further toggles until onFinish clears isPlaying.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class MapPart
{
    public MapPartName mapPart;
    public Vector2 firstTilePostion;
    public String mapName
    {
        get
        {
            return mapPart.ToString();
        }
    }
}

[Serializable]
public class MapBuilding
{
    public String BuildingName;
    public String BuildingSceneName;
    public MapPartName mapPartName;
    public Transform BuildingObject;
    public Vector2 TilePos;
}

public class MapGPS : MonoBehaviour
{

    [SerializeField]
    public List<MapPart> parts;
    public List<MapBuilding> buildings;

    public GameObject playerFace;

    public Vector2 tileMapsize;
    public Vector2 mapImagesize;
    public Vector2 mapOffset;

    public Boolean isopen;
    public Boolean isPlaying;
    public UILabel informationText;
    /// <summary>
    /// Set by the first MapGPS to run Awake; later instances leave it pointing at that first one.
    /// </summary>
    public static MapGPS intance;

    public UILabel dustText;

    void Awake()
    {
        if (intance == null)
        {
            intance = this;
        }
        setupBuildings();
    }

    /// <summary>
    /// Returns at once while isPlaying is set, so the map can only be toggled again after onFinish
    /// is called.
    /// </summary>
    public void toogleMapGPS()
    {
        if (isPlaying)
        {
            return;
        }
        isPlaying = true;
        isopen = !isopen;
        resetPlayerFace();
        GetComponent<TweenAlpha>().Toggle();
    }

    [ContextMenu("RefreshBuildingPositions")]
    void setupBuildings()
    {
        // Each building's mapPartName must match a part's name, because the found part is used
        // without a null check. Example: image 1000x500, tile map 100x50, offset (0,0), part first
        // tile (20,5) and building tile (3,2) give tile (23,7) and local position (230,-70).
        foreach (MapBuilding building in buildings)
        {
            Vector2 buildingGpsPos = parts.Find((MapPart part) => { return part.mapName.Equals(building.mapPartName.ToString()); }).firstTilePostion;
            buildingGpsPos += building.TilePos;
            building.BuildingObject.localPosition = new Vector2(mapOffset.x + buildingGpsPos.x * (mapImagesize.x / tileMapsize.x), -mapOffset.y - buildingGpsPos.y * (mapImagesize.y / tileMapsize.y));

            // Clearing before adding keeps one handler of each kind when this runs again from the
            // context menu.
            building.BuildingObject.GetComponent<UIEventTrigger>().onHoverOver.Clear();
            building.BuildingObject.GetComponent<UIEventTrigger>().onHoverOut.Clear();
            building.BuildingObject.GetComponent<UIEventTrigger>().onHoverOver.Add(new EventDelegate(delegate ()
            {
                showInformation(building.BuildingObject, building.BuildingName);
            }));
            building.BuildingObject.GetComponent<UIEventTrigger>().onHoverOut.Add(new EventDelegate(delegate ()
            {
                hideInfromation();
            }));
        }
    }

    public void resetPlayerFace()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        // When the active scene belongs to a building, the player marker sits on that building's
        // marker instead of following world coordinates.
        if (buildings.Find((MapBuilding obj) => { return obj.BuildingSceneName.Equals(sceneName); }) != null)
        {
            playerFace.transform.localPosition = buildings.Find((MapBuilding obj) => { return obj.BuildingSceneName.Equals(sceneName); }).BuildingObject.localPosition;
        }
        else
        {
            // Any exception here, such as no part named like the scene, is swallowed and the
            // marker keeps its last position.
            try
            {
                Vector2 playerPos = parts.Find((MapPart obj) => { return obj.mapName.Equals(sceneName); }).firstTilePostion + new Vector2(Player.intance.transform.position.x, -Player.intance.transform.position.y);
                playerFace.transform.localPosition = new Vector2(mapOffset.x + playerPos.x * (mapImagesize.x / tileMapsize.x), -mapOffset.y - playerPos.y * (mapImagesize.y / tileMapsize.y));
            }
            catch (Exception)
            {
            }

        }
    }

    void Update()
    {
        resetPlayerFace();
        if (dustText && PlayerDataManager.intance)
        {
            dustText.text = PlayerDataManager.intance.playerData.playerDust.ToString();
        }
    }

    public void onFinish()
    {
        isPlaying = false;
    }

    public void showInformation(Transform t, String text)
    {
        informationText.gameObject.SetActive(true);
        informationText.transform.localPosition = t.localPosition;
        informationText.text = text;
    }
    public void hideInfromation()
    {
        informationText.gameObject.SetActive(false);
    }
}
