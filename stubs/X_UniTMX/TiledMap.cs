// Replacement for X-UniTMX's Tiled map loading (Map, TileLayer, TileGrid, Tile): reads a TMX map's tile
// layers with the game's NanoXML parser and builds one GameObject per layer and per tile.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using EvvaRex.Shared;
using UnityEngine;

namespace X_UniTMX
{
    /// <summary>
    /// A loaded TMX map. One tile is one world unit wide (tilewidth pixels per unit); Tiled's rows grow
    /// downwards, so Tiled position (x, y) is world (x, -y) relative to the map's transform.
    /// </summary>
    public class Map
    {
        readonly Transform root;
        readonly List<TileLayer> layers = new List<TileLayer>();

        public int Width { get; private set; }
        public int Height { get; private set; }
        public int TileWidth { get; private set; }
        public int TileHeight { get; private set; }

        /// <summary>World size of one tile.</summary>
        internal float UnitWidth => 1f;
        internal float UnitHeight => TileWidth > 0 ? (float)TileHeight / TileWidth : 1f;

        internal Map(string tmxText, Transform root)
        {
            this.root = root;
            var map = new NanoXMLDocument(tmxText).RootNode;
            if (map == null || map.Name != "map")
            {
                throw new FormatException("TMX text has no <map> root element");
            }

            Width = IntAttribute(map, "width", 0);
            Height = IntAttribute(map, "height", 0);
            TileWidth = IntAttribute(map, "tilewidth", 1);
            TileHeight = IntAttribute(map, "tileheight", TileWidth);
            foreach (var node in map.SubNodes)
            {
                if (node.Name == "layer")
                {
                    layers.Add(new TileLayer(this, node, root));
                }
            }
        }

        /// <summary>The first tile layer with this name, or null.</summary>
        public TileLayer GetTileLayer(string layerName)
        {
            return layers.Find(l => l.Name == layerName);
        }

        /// <summary>Tiled tile position (column, row) to the world point of that tile's top-left corner.</summary>
        public Vector2 TiledPositionToWorldPoint(Vector2 tiledPosition)
        {
            return root.TransformPoint(new Vector3(tiledPosition.x * UnitWidth, -tiledPosition.y * UnitHeight, 0f));
        }

        /// <summary>World point to the Tiled tile position (column, row) that contains it (not clamped).</summary>
        public Vector2 WorldPointToTileIndex(Vector2 worldPoint)
        {
            Vector3 local = root.InverseTransformPoint(new Vector3(worldPoint.x, worldPoint.y, 0f));
            return new Vector2(Mathf.Floor(local.x / UnitWidth), Mathf.Floor(-local.y / UnitHeight));
        }

        internal static int IntAttribute(NanoXMLNode node, string attributeName, int fallback)
        {
            var attribute = node.GetAttribute(attributeName);
            int result;
            return attribute != null && int.TryParse(attribute.Value, out result) ? result : fallback;
        }
    }

    /// <summary>A tile layer: its tiles, and a GameObject (child of the map) holding one GameObject per tile.</summary>
    public class TileLayer
    {
        readonly Map map;

        public string Name { get; private set; }
        public TileGrid Tiles { get; private set; }
        public GameObject LayerGameObject { get; private set; }
        public int Width => Tiles.Width;
        public int Height => Tiles.Height;

        internal TileLayer(Map map, NanoXMLNode node, Transform parent)
        {
            this.map = map;
            var nameAttribute = node.GetAttribute("name");
            Name = nameAttribute != null ? nameAttribute.Value : string.Empty;
            int width = Map.IntAttribute(node, "width", map.Width);
            int height = Map.IntAttribute(node, "height", map.Height);
            Tiles = new TileGrid(width, height);
            LayerGameObject = new GameObject(Name);
            LayerGameObject.transform.SetParent(parent, false);

            int[] gids = ReadData(node.SelectNode("data"), width * height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // The top four bits of a gid are Tiled's flip/rotate flags
                    int id = (int)((uint)gids[y * width + x] & 0x0FFFFFFFu);
                    if (id != 0)
                    {
                        Tiles[x, y] = CreateTile(x, y, id, id);
                    }
                }
            }
        }

        /// <summary>Gives the tile at (x, y) a new id, creating the tile if the cell is empty; id 0 empties it.</summary>
        public bool SetTile(int x, int y, int id)
        {
            if (x < 0 || y < 0 || x >= Tiles.Width || y >= Tiles.Height)
            {
                return false;
            }

            Tile tile = Tiles[x, y];
            if (id <= 0)
            {
                if (tile != null)
                {
                    UnityEngine.Object.Destroy(tile.TileGameObject);
                    Tiles[x, y] = null;
                }

                return true;
            }

            if (tile == null)
            {
                Tiles[x, y] = CreateTile(x, y, 0, id);
            }
            else
            {
                tile.CurrentID = id;
            }

            return true;
        }

        public bool SetTile(float x, float y, int id)
        {
            return SetTile(TileGrid.ToIndex(x), TileGrid.ToIndex(y), id);
        }

        public bool SetTile(Tile tile, int id)
        {
            if (tile == null)
            {
                return false;
            }

            return SetTile((int)tile.tileLocalPosition.x, -(int)tile.tileLocalPosition.y, id);
        }

        Tile CreateTile(int x, int y, int originalId, int id)
        {
            // The tile's GameObject sits on the tile's bottom-left corner: column x, rows y..y+1 downwards
            var go = new GameObject("Tile (" + x + ", " + y + ")");
            go.transform.SetParent(LayerGameObject.transform, false);
            go.transform.localPosition = new Vector3(x * map.UnitWidth, -(y + 1) * map.UnitHeight, 0f);
            go.AddComponent<SpriteRenderer>();
            return new Tile(originalId, id, go, new Vector2(x, -y));
        }

        static int[] ReadData(NanoXMLNode data, int count)
        {
            var gids = new int[count];
            if (data == null)
            {
                return gids;
            }

            var encoding = data.GetAttribute("encoding");
            var compression = data.GetAttribute("compression");
            if (encoding == null)
            {
                // Plain XML: one <tile gid="..."/> per cell, row by row
                int n = 0;
                foreach (var tile in data.SubNodes)
                {
                    if (tile.Name == "tile" && n < count)
                    {
                        gids[n++] = (int)ParseGid(tile.GetAttribute("gid") != null ? tile.GetAttribute("gid").Value : "0");
                    }
                }
            }
            else if (encoding.Value == "csv")
            {
                var parts = (data.Value ?? string.Empty).Split(new[] { ',', '\n', '\r', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                for (int n = 0; n < parts.Length && n < count; n++)
                {
                    gids[n] = (int)ParseGid(parts[n]);
                }
            }
            else if (encoding.Value == "base64")
            {
                byte[] bytes = Convert.FromBase64String((data.Value ?? string.Empty).Trim());
                if (compression != null && (compression.Value == "gzip" || compression.Value == "zlib"))
                {
                    using (var input = new MemoryStream(bytes))
                    using (Stream unpack = compression.Value == "gzip" ? (Stream)new GZipStream(input, CompressionMode.Decompress) : new ZLibStream(input, CompressionMode.Decompress))
                    using (var output = new MemoryStream())
                    {
                        unpack.CopyTo(output);
                        bytes = output.ToArray();
                    }
                }
                else if (compression != null)
                {
                    throw new NotSupportedException("TMX layer compression '" + compression.Value + "' is not supported");
                }

                for (int n = 0; n < count && n * 4 + 3 < bytes.Length; n++)
                {
                    gids[n] = (int)BitConverter.ToUInt32(bytes, n * 4);
                }
            }
            else
            {
                throw new NotSupportedException("TMX layer encoding '" + encoding.Value + "' is not supported");
            }

            return gids;
        }

        static uint ParseGid(string text)
        {
            return uint.Parse(text.Trim(), System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The tiles of a layer by Tiled position [column, row]; empty cells are null. Out-of-range indexes throw.</summary>
    public class TileGrid
    {
        readonly Tile[,] tiles;

        public TileGrid(int width, int height)
        {
            tiles = new Tile[width, height];
        }

        public int Width => tiles.GetLength(0);
        public int Height => tiles.GetLength(1);

        public Tile this[int x, int y]
        {
            get { return tiles[x, y]; }
            set { tiles[x, y] = value; }
        }

        /// <summary>Float positions are floored (with a little slack so 2.9999 still reads as 3).</summary>
        public Tile this[float x, float y]
        {
            get { return tiles[ToIndex(x), ToIndex(y)]; }
            set { tiles[ToIndex(x), ToIndex(y)] = value; }
        }

        internal static int ToIndex(float v)
        {
            return Mathf.FloorToInt(v + 0.001f);
        }
    }

    /// <summary>One tile of a layer, with the game's own per-tile state (the object on it, last watering day).</summary>
    public class Tile
    {
        /// <summary>Gid the map file gave this cell (0 if the cell was empty in the file).</summary>
        public int OriginalID { get; private set; }
        public int CurrentID { get; set; }
        public GameObject TileGameObject { get; private set; }
        /// <summary>Tiled position with y flipped: (column, -row).</summary>
        public Vector2 tileLocalPosition;
        /// <summary>The game object standing on this tile (set by the game).</summary>
        public BasicObject basicObject;
        /// <summary>Game date of the last watering, -1 if never.</summary>
        public int lastWaterDate = -1;

        /// <summary>True while basicObject is set and not destroyed.</summary>
        public bool hasObject => basicObject != null;

        internal Tile(int originalId, int currentId, GameObject tileGameObject, Vector2 tileLocalPosition)
        {
            OriginalID = originalId;
            CurrentID = currentId;
            TileGameObject = tileGameObject;
            this.tileLocalPosition = tileLocalPosition;
        }
    }
}
