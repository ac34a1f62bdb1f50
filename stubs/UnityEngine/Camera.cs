// Stand-in for Unity's Camera, Screen, Resolution and Cursor (UnityEngine): an unrotated camera mapping screen,
// viewport and world points for the current Screen size; screen and cursor settings are plain data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);

        float? aspectOverride;

        /// <summary>The enabled camera on an active object tagged "MainCamera", else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                List<Camera> cams = EngineLoop.Live<Camera>().Where(c => c.enabled).ToList();
                // Falls back to the first enabled camera when none is tagged MainCamera, where
                // Unity's Camera.main gives null.
                return cams.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cams.FirstOrDefault();
            }
        }

        public float aspect
        {
            get { return aspectOverride ?? (Screen.height > 0 ? (float)Screen.width / Screen.height : 1f); }
            set { aspectOverride = value; }
        }

        /// <summary>Half the view's height at depth z in front of the camera.</summary>
        float HalfHeight(float z) =>
            orthographic ? orthographicSize : Math.Abs(z) * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            // Only the camera's position is used, while Unity also applies the camera's rotation,
            // so a turned camera maps points differently there.
            Vector3 c = transform.position;
            float hh = HalfHeight(position.z);
            float hw = hh * aspect;
            return new Vector3(c.x + (position.x * 2f - 1f) * hw, c.y + (position.y * 2f - 1f) * hh, c.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float z = position.z - c.z;
            float hh = HalfHeight(z);
            float hw = hh * aspect;
            return new Vector3(hw != 0f ? ((position.x - c.x) / hw + 1f) / 2f : 0.5f,
                hh != 0f ? ((position.y - c.y) / hh + 1f) / 2f : 0.5f, z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        static readonly Resolution desktop = new Resolution { width = 1920, height = 1080, refreshRate = 60 };

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size takes effect at once, with no check on the values, whereas Unity
            // applies a resolution change at the end of the current frame.
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        /// <summary>The display's mode: the game's own size when full screen, else the desktop's.</summary>
        public static Resolution currentResolution =>
            fullScreen ? new Resolution { width = width, height = height, refreshRate = desktop.refreshRate } : desktop;
    }

    public enum CursorMode { Auto = 0, ForceSoftware = 1 }

    public static class Cursor
    {
        internal static Texture2D texture;
        internal static Vector2 hotspot;
        internal static CursorMode mode;

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
            Cursor.hotspot = hotspot;
            mode = cursorMode;
        }
    }
}
