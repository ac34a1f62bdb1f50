// Replacement for X-UniTMX's TiledMapComponent: the MonoBehaviour that loads a TMX map (from a TextAsset,
// a file, or a Resources TextAsset) and builds its layers under its own GameObject.
using System.IO;
using UnityEngine;

namespace X_UniTMX
{
    public class TiledMapComponent : MonoBehaviour
    {
        /// <summary>The TMX map text. When null, MapPath is used.</summary>
        public TextAsset MapTMX;
        /// <summary>A TMX file path, or a Resources path of a TextAsset, used when MapTMX is null.</summary>
        public string MapPath;

        public Map TiledMap { get; private set; }

        /// <summary>Loads the map once; later calls keep the map already built.</summary>
        public void Initialize()
        {
            if (TiledMap != null)
            {
                return;
            }

            string text = null;
            if (MapTMX != null)
            {
                text = MapTMX.text;
            }
            else if (!string.IsNullOrEmpty(MapPath))
            {
                if (File.Exists(MapPath))
                {
                    text = File.ReadAllText(MapPath);
                }
                else
                {
                    var asset = Resources.Load<TextAsset>(MapPath);
                    text = asset != null ? asset.text : null;
                }
            }

            if (text == null)
            {
                Debug.LogError("TiledMapComponent on " + name + ": no TMX map (set MapTMX or MapPath)");
                return;
            }

            TiledMap = new Map(text, transform);
        }
    }
}
