// Stand-in for Unity's 2D rendering types (UnityEngine): renderers, materials, lights, canvas and
// gradients as plain data; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        static readonly List<string> sortingLayers = new List<string> { "Default" };

        bool _enabled = true;
        int layerIndex;

        public Material material;
        public int sortingOrder;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>Sorting layers are registered by name as they are first used; "Default" has id 0.</summary>
        public string sortingLayerName
        {
            get { return sortingLayers[layerIndex]; }
            set
            {
                string layer = string.IsNullOrEmpty(value) ? "Default" : value;
                int index = sortingLayers.IndexOf(layer);
                if (index < 0)
                {
                    sortingLayers.Add(layer);
                    index = sortingLayers.Count - 1;
                }
                layerIndex = index;
            }
        }

        /// <summary>
        /// The id here is the layer's position in the registration list, and an id outside that
        /// list falls back to 0 ("Default"); in Unity, layer ids are unique numbers that do not
        /// follow layer order.
        /// </summary>
        public int sortingLayerID
        {
            get { return layerIndex; }
            set { layerIndex = value >= 0 && value < sortingLayers.Count ? value : 0; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public enum LightType
    {
        Spot,
        Directional,
        Point,
        Area
    }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1f;
    }

    public static class RenderSettings
    {
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
    }

    public class Canvas : Behaviour
    {
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys =
        {
            new GradientColorKey(Color.white, 0f),
            new GradientColorKey(Color.white, 1f)
        };

        public GradientAlphaKey[] alphaKeys =
        {
            new GradientAlphaKey(1f, 0f),
            new GradientAlphaKey(1f, 1f)
        };
    }
}
