// Stand-in for Unity's tilemaps (UnityEngine.Tilemaps, Grid/GridLayout) and the 2D Tilemap Extras types the
// game uses (RuleTile, GridInformation): tiles kept per cell, cell/world conversion through the parent Grid.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Rectangle layout. A Grid carries the cell size; a Tilemap uses the Grid on itself or a parent, and
    // converts through its own transform: cell = floor(local / cellSize), local = cell * cellSize.
    // A cellSize.z of 0 (the 2D default) counts as 1 for z, so cell z follows local z both ways.
    public class GridLayout : Behaviour
    {
        static readonly Vector3 DefaultCellSize = new Vector3(1f, 1f, 0f);

        public Vector3 cellSize
        {
            get
            {
                Grid grid = this as Grid ?? GetComponentInParent<Grid>();
                return grid != null ? grid.m_CellSize : DefaultCellSize;
            }
        }

        static float Step(float size)
        {
            return size == 0f ? 1f : size;
        }

        public Vector3Int LocalToCell(Vector3 localPosition)
        {
            Vector3 cs = cellSize;
            return new Vector3Int(
                Mathf.FloorToInt(localPosition.x / Step(cs.x)),
                Mathf.FloorToInt(localPosition.y / Step(cs.y)),
                Mathf.FloorToInt(localPosition.z / Step(cs.z)));
        }

        public Vector3 CellToLocal(Vector3Int cellPosition)
        {
            Vector3 cs = cellSize;
            return new Vector3(cellPosition.x * Step(cs.x), cellPosition.y * Step(cs.y), cellPosition.z * Step(cs.z));
        }

        public Vector3 CellToWorld(Vector3Int cellPosition)
        {
            return transform.TransformPoint(CellToLocal(cellPosition));
        }

        public Vector3 GetCellCenterWorld(Vector3Int position)
        {
            Vector3 cs = cellSize;
            return transform.TransformPoint(CellToLocal(position) + new Vector3(cs.x * 0.5f, cs.y * 0.5f, cs.z * 0.5f));
        }
    }

    public sealed class Grid : GridLayout
    {
        [SerializeField] internal Vector3 m_CellSize = new Vector3(1f, 1f, 0f);
    }

    // 2D Tilemap Extras' rule tile; the rules themselves are editor data the game never reads.
    [Serializable]
    public class RuleTile : UnityEngine.Tilemaps.TileBase
    {
    }
}

namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject
    {
    }

    [Serializable]
    public class Tile : TileBase
    {
    }

    public sealed class Tilemap : GridLayout
    {
        readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();
        Vector3Int boundsMin;
        Vector3Int boundsMax;   // exclusive
        bool hasBounds;

        // Grows with every tile set and does not shrink when tiles are removed, as in Unity.
        public BoundsInt cellBounds
        {
            get
            {
                return hasBounds ? new BoundsInt(boundsMin, boundsMax - boundsMin) : new BoundsInt(Vector3Int.zero, Vector3Int.zero);
            }
        }

        public TileBase GetTile(Vector3Int position)
        {
            TileBase tile;
            if (tiles.TryGetValue(position, out tile) && tile != null)
            {
                return tile;
            }
            return null;
        }

        public bool HasTile(Vector3Int position)
        {
            return GetTile(position) != null;
        }

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null)
            {
                tiles.Remove(position);
                return;
            }
            tiles[position] = tile;
            Grow(position);
        }

        void Grow(Vector3Int p)
        {
            Vector3Int next = new Vector3Int(p.x + 1, p.y + 1, p.z + 1);
            if (!hasBounds)
            {
                boundsMin = p;
                boundsMax = next;
                hasBounds = true;
                return;
            }
            boundsMin = new Vector3Int(Math.Min(boundsMin.x, p.x), Math.Min(boundsMin.y, p.y), Math.Min(boundsMin.z, p.z));
            boundsMax = new Vector3Int(Math.Max(boundsMax.x, next.x), Math.Max(boundsMax.y, next.y), Math.Max(boundsMax.z, next.z));
        }

        // Replaces the 4-connected region of cells holding the same tile as the start cell (in its z layer).
        // An empty region is bounded by cellBounds as it was before the fill.
        public void FloodFill(Vector3Int position, TileBase tile)
        {
            TileBase target = GetTile(position);
            if ((object)target == (object)tile)
            {
                return;
            }
            BoundsInt area = cellBounds;
            var seen = new HashSet<Vector3Int> { position };
            var queue = new Queue<Vector3Int>();
            queue.Enqueue(position);
            while (queue.Count > 0)
            {
                Vector3Int p = queue.Dequeue();
                SetTile(p, tile);
                Vector3Int[] next =
                {
                    new Vector3Int(p.x + 1, p.y, p.z), new Vector3Int(p.x - 1, p.y, p.z),
                    new Vector3Int(p.x, p.y + 1, p.z), new Vector3Int(p.x, p.y - 1, p.z)
                };
                foreach (Vector3Int n in next)
                {
                    if (seen.Contains(n) || (object)GetTile(n) != (object)target)
                    {
                        continue;
                    }
                    if (target == null && (n.x < area.xMin || n.x >= area.xMax || n.y < area.yMin || n.y >= area.yMax))
                    {
                        continue;
                    }
                    seen.Add(n);
                    queue.Enqueue(n);
                }
            }
        }
    }

    public class TilemapRenderer : Renderer
    {
    }

    // 2D Tilemap Extras' GridInformation: named values stored per cell position.
    [Serializable]
    public class GridInformation : MonoBehaviour
    {
        readonly Dictionary<(Vector3Int, string), int> intProperties = new Dictionary<(Vector3Int, string), int>();

        public bool SetPositionProperty(Vector3Int position, string name, int positionProperty)
        {
            intProperties[(position, name)] = positionProperty;
            return true;
        }

        public int GetPositionProperty(Vector3Int position, string name, int defaultValue)
        {
            int value;
            return intProperties.TryGetValue((position, name), out value) ? value : defaultValue;
        }
    }
}
