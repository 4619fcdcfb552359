// Stand-in for the engine's tilemaps: cells on a grid from the object's position and cellSize; nothing is drawn (not the engine; lets the scripts run here)
using System;
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject { }

    public class Tile : TileBase { }

    public class Tilemap : Behaviour
    {
        public Vector3 cellSize = new Vector3(1, 1, 0);
        readonly Dictionary<(int, int, int), TileBase> tiles = new Dictionary<(int, int, int), TileBase>();

        public void SetTile(Vector3Int position, TileBase tile)
        {
            var k = (position.x, position.y, position.z);
            if (tile == null) tiles.Remove(k); else tiles[k] = tile;
        }

        public TileBase GetTile(Vector3Int position) => tiles.TryGetValue((position.x, position.y, position.z), out var t) ? t : null;

        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            var p = transform.position;
            // Uses only the position, not rotation, scale, cell gap or z, unlike Unity, which maps
            // through the whole grid layout.
            return new Vector3Int(Cell(worldPosition.x - p.x, cellSize.x), Cell(worldPosition.y - p.y, cellSize.y), 0);
        }

        public Vector3 CellToWorld(Vector3Int cellPosition)
        {
            var p = transform.position;
            return new Vector3(p.x + cellPosition.x * cellSize.x, p.y + cellPosition.y * cellSize.y, p.z);
        }

        static int Cell(float d, float size) => size != 0 ? (int)Math.Floor(d / size) : 0;
    }
}
