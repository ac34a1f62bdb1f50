// The player's input from a file, one thing the player does or looks at a line, in the engine's terms: frames
// waited, keys, axes, the mouse, UI buttons and text fields, a scene reached through a door, and what is on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

public static class InputFile
{
    /// <summary>Runs the file's lines in order; false (after saying which line) at the first it cannot run, or if there is no file.</summary>
    public static bool Run(string path)
    {
        if (!File.Exists(path))
        {
            Console.WriteLine(path + ": no such file");
            return false;
        }
        string[] lines = File.ReadAllLines(path);
        for (int n = 0; n < lines.Length; n++)
        {
            string line = lines[n].Trim();
            if (line == "" || line.StartsWith("#")) continue;
            string error;
            try { error = Do(line.Split(' ', StringSplitOptions.RemoveEmptyEntries), line); }
            catch (FormatException e) { error = e.Message; }
            catch (ArgumentException e) { error = e.Message; }
            catch (IndexOutOfRangeException) { error = "missing argument"; }
            if (error != null)
            {
                Console.WriteLine(path + ":" + (n + 1) + ": " + error + ": " + line);
                return false;
            }
        }
        return true;
    }

    /// <summary>The world point the mouse is on: the player keeps it there while the camera moves.</summary>
    static Vector3? pointed;
    /// <summary>NGUI's pointer: the UI object it is on, the one a held button pressed, whether it dragged.</summary>
    static GameObject overUI, pressedUI;
    static bool dragging;
    static int pressedButton = -1;
    static KeyCode[] heldKeys = new KeyCode[0];

    static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            if (pointed != null && Camera.main != null) Input.mousePosition = Camera.main.WorldToScreenPoint(pointed.Value);
            EngineLoop.Step();
        }
    }

    static int Frames(string[] w, int i) => w.Length > i ? int.Parse(w[i]) : 1;
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static string Do(string[] w, string line)
    {
        switch (w[0])
        {
            case "wait":
                Step(int.Parse(w[1]));
                return null;
            case "key":
                KeyCode[] keys = w[1].Split('+').Select(k => Enum.Parse<KeyCode>(k)).ToArray();
                foreach (KeyCode k in keys) Input.SetKey(k, true);
                Step(Frames(w, 2));
                foreach (KeyCode k in keys.Reverse())   // the last key first, as a player lets go of Ctrl+F5
                {
                    Input.SetKey(k, false);
                    Step();
                }
                return null;
            case "hold":
                GameObject pressed = GameObject.Find(w[1]) ?? Scenes.Showing(w[1])?.gameObject;
                UnityEngine.EventSystems.EventTrigger trigger = pressed == null ? null : pressed.GetComponentInParent<UnityEngine.EventSystems.EventTrigger>();
                if (trigger == null) return "nothing to hold down at " + w[1];
                trigger.OnPointerDown(null);
                Step(Frames(w, 2));
                if (trigger) trigger.OnPointerUp(null);
                Step();
                return null;
            case "axis":   // the name runs to the value, as "Mouse ScrollWheel"
                int at = Array.FindIndex(w, 2, s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _));
                string axis = string.Join(" ", w, 1, at - 1);
                Input.SetAxis(axis, Number(w[at]));
                Step(Frames(w, at + 1));
                Input.SetAxis(axis, 0);
                return null;
            case "point":
                if (Camera.main == null) return "no main camera";
                pointed = new Vector3(Number(w[1]), Number(w[2]), 0);
                Step();
                return null;
            case "click":
                int button = w[1] == "left" ? 0 : w[1] == "right" ? 1 : -1;
                if (button < 0) return "left or right";
                Input.SetMouseButton(button, true);
                Step();
                Input.SetMouseButton(button, false);
                Step();
                return null;
            case "ui":   // NGUI's pointer onto a UI object: its hover, or the drag of a press held since `press`
                GameObject onto = GameObject.Find(w[1]);
                if (onto == null) return "no active object " + w[1];
                if (pressedUI != null && !dragging) pressedUI.SendMessage("OnDragStart");
                dragging = pressedUI != null;
                if (overUI != null) overUI.SendMessage(dragging ? "OnDragOut" : "OnHover", dragging ? (object)pressedUI : false);
                (overUI = onto).SendMessage(dragging ? "OnDragOver" : "OnHover", dragging ? (object)pressedUI : true);
                Step();
                return null;
            case "press":   // press left|right [KEY+KEY]: the keys and the button go down on the UI object under the pointer
                pressedButton = w[1] == "left" ? 0 : w[1] == "right" ? 1 : -1;
                if (pressedButton < 0) return "left or right";
                heldKeys = w.Length > 2 ? w[2].Split('+').Select(k => Enum.Parse<KeyCode>(k)).ToArray() : new KeyCode[0];
                foreach (KeyCode k in heldKeys) Input.SetKey(k, true);
                Input.SetMouseButton(pressedButton, true);
                Step();
                pressedUI = overUI;
                pressedUI?.SendMessage("OnPress", true);
                pressedUI?.SendMessage("OnSelect", true);
                Step();
                return null;
            case "release":   // the pressed button up: a drag's end, the press's release, a click if it did not drag
                if (pressedButton < 0) return "nothing pressed";
                if (dragging) overUI?.SendMessage("OnDragOut", pressedUI);
                if (dragging) pressedUI?.SendMessage("OnDragEnd");
                pressedUI?.SendMessage("OnPress", false);
                if (!dragging) pressedUI?.SendMessage("OnClick");
                Input.SetMouseButton(pressedButton, false);
                foreach (KeyCode k in heldKeys.Reverse()) Input.SetKey(k, false);
                (pressedUI, dragging, pressedButton) = (null, false, -1);
                Step();
                return null;
            case "set":   // a uGUI slider dragged to VALUE, a toggle ticked (1) or not (0), a dropdown's entry picked
                GameObject control = GameObject.Find(w[1]);
                if (control == null) return "no active object " + w[1];
                if (control.GetComponent<UnityEngine.UI.Slider>() != null) control.GetComponent<UnityEngine.UI.Slider>().value = Number(w[2]);
                else if (control.GetComponent<UnityEngine.UI.Toggle>() != null) control.GetComponent<UnityEngine.UI.Toggle>().isOn = w[2] == "1";
                else if (control.GetComponent<UnityEngine.UI.Dropdown>() != null) control.GetComponent<UnityEngine.UI.Dropdown>().value = int.Parse(w[2]);
                else return "no slider, toggle or dropdown " + w[1];
                Step();
                return null;
            case "button":
                string named = line.Substring(w[0].Length).Trim();
                GameObject target = GameObject.Find(named) ?? UnityEngine.Object.FindObjectsOfType<UILabel>()
                    .Where(l => l.enabled && l.text == named).Select(l => l.GetComponentInParent<UIEventTrigger>()).FirstOrDefault(t => t != null)?.gameObject
                    ?? UnityEngine.Object.FindObjectsOfType<UI2DSprite>()   // or a tile whose icon is NAME's, as a recipe's
                    .Where(s => s.sprite2D != null && s.sprite2D.name == named).Select(s => s.GetComponentInParent<UIEventTrigger>()).FirstOrDefault(t => t != null)?.gameObject;
                if (target == null) return "no active object " + named;
                UnityEngine.UI.Button ugui = target.GetComponent<UnityEngine.UI.Button>();
                if (target.GetComponent<Collider>()?.enabled == false) { }   // a disabled collider takes no click
                else if (ugui != null) ugui.onClick.Invoke();
                else
                {
                    target.SendMessage("OnSelect", true);   // NGUI selects the pressed object, then clicks it
                    target.SendMessage("OnClick");
                }
                Step();
                return null;
            case "text":
                GameObject field = GameObject.Find(w[1]);
                if (field == null) return "no active object " + w[1];
                string text = line.Substring(line.IndexOf(w[1], 4) + w[1].Length).Trim();
                if (field.GetComponent<UnityEngine.UI.Text>() != null) field.GetComponent<UnityEngine.UI.Text>().text = text;
                else if (field.GetComponent<UILabel>() != null) field.GetComponent<UILabel>().text = text;
                else return "no text field " + w[1];
                return null;
            case "scene":
                if (GameManager.intance != null) GameManager.intance.saveData();   // what the player holds goes along
                PixelCrushers.SaveSystem.LoadScene(w[1]);
                string scene = w[1].Split('@')[0];
                Scenes.RunUntil(() => SceneManager.GetActiveScene().name == scene);
                if (SceneManager.GetActiveScene().name != scene) return "no scene " + scene;
                Step(3);
                return null;
            case "look":
                Look();
                return null;
            case "report":
                Scenes.Report();
                return null;
            default:
                return "unknown command";
        }
    }

    /// <summary>The active scene, each text on screen, each slider and toggle on a panel, with its object's name, and what is under the mouse: each
    /// tilemap's tile at that cell (the Tiled map's on its layers), and the named objects there.</summary>
    static void Look()
    {
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        var texts = new List<(Component c, string text)>();
        texts.AddRange(UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.enabled).Select(l => ((Component)l, l.text)));
        texts.AddRange(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().Where(t => t.enabled).Select(t => ((Component)t, t.text)));
        texts.AddRange(UnityEngine.Object.FindObjectsOfType<TMPro.TMP_Text>().Where(t => t.enabled).Select(t => ((Component)t, t.text)));
        texts.AddRange(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Slider>().Where(c => c.GetComponentInParent<UIPanel>() != null).Select(c => ((Component)c, c.value.ToString("0.##", CultureInfo.InvariantCulture))));
        texts.AddRange(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Toggle>().Where(c => c.GetComponentInParent<UIPanel>() != null).Select(c => ((Component)c, c.isOn ? "on" : "off")));
        foreach (var t in texts.Where(t => t.text.Trim() != "" && Shown(t.c.transform)))
            Console.WriteLine("  " + Path(t.c.transform) + ": " + t.text.Replace("\n", " | "));
        if (MapGPS.intance != null && MapGPS.intance.isopen)   // the map: the player's marker and the buildings, on the map's panel
            Console.WriteLine("  Map: marker " + MapGPS.intance.playerFace.transform.localPosition + string.Concat(MapGPS.intance.buildings.Select(b => ", " + b.BuildingName + " " + b.BuildingObject.localPosition)));
        foreach (UIBasicSprite bar in UnityEngine.Object.FindObjectsOfType<UIBasicSprite>().Where(b => b.enabled && b.name.EndsWith("Bar")))
            Console.WriteLine("  " + Path(bar.transform) + ": " + Mathf.RoundToInt(bar.fillAmount * 100) + "%");
        Console.WriteLine("Light: ambient " + Mathf.RoundToInt(RenderSettings.ambientLight.r * 255) + string.Concat(UnityEngine.Object.FindObjectsOfType<Light>()
            .Select(l => ", " + l.name + " " + l.intensity.ToString(CultureInfo.InvariantCulture)))
            + string.Concat(UnityEngine.Object.FindObjectsOfType<FadeSprite>().Select(f => ", " + f.name + " " + f.GetComponent<UI2DSprite>().color.a.ToString("0.##", CultureInfo.InvariantCulture))));
        if (Camera.main == null) return;
        Vector3 world = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Console.WriteLine("Mouse: (" + world.x.ToString("0.##", CultureInfo.InvariantCulture) + ", " + world.y.ToString("0.##", CultureInfo.InvariantCulture) + ")");
        foreach (Tilemap map in UnityEngine.Object.FindObjectsOfType<Tilemap>())
        {
            Vector3Int cell = map.LocalToCell(map.transform.InverseTransformPoint(world));
            TileBase tile = map.GetTile(cell);
            if (tile != null) Console.WriteLine("  " + map.name + " " + cell + ": " + tile.name);
        }
        if (GameManager.mainLayer != null && GameManager.mainLayer.LayerGameObject != null)   // the Tiled map's tile and the object on it
        {
            Vector2 at = GameManager.getTileIndex(world);
            X_UniTMX.Tile tile = GameManager.getTile(world), upper = GameManager.currentMap.GetTileLayer("Upper1")?.Tiles[(int)at.x, (int)at.y];
            Console.WriteLine("  Main " + at + ": " + (tile == null ? "none" : tile.CurrentID + (tile.lastWaterDate >= 0 ? ", watered on day " + tile.lastWaterDate : "")
                + (tile.hasObject ? ", " + tile.basicObject.name : "")) + (upper != null ? "; Upper1: " + upper.CurrentID : ""));
        }
        var under = new Collider2D[16];
        int count = Physics2D.OverlapCircleNonAlloc(world, 0.01f, under);
        for (int i = 0; i < count; i++)
            Console.WriteLine("  object: " + under[i].name + (under[i].GetComponent<SpriteRenderer>()?.sprite?.name is string s && s != "" ? ", sprite " + s : ""));
    }

    /// <summary>Not under a hidden Canvas or an NGUI rectangle faded out.</summary>
    static bool Shown(Transform t) => t == null || (t.GetComponent<Canvas>()?.enabled != false && t.GetComponent<UIRect>()?.alpha != 0 && Shown(t.parent));

    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
}
