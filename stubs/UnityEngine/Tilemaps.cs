// Stand-in for the engine's tilemaps: cells on a grid from the object's position and cellSize; nothing is drawn (not the engine; lets the scripts run here)
using System;
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject { }

    public class Tile : TileBase
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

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
        public T GetTile<T>(Vector3Int position) where T : TileBase => GetTile(position) as T;
        public bool HasTile(Vector3Int position) => GetTile(position) != null;
        public void ClearAllTiles() => tiles.Clear();
        // Stand-in only.
        public int TileCount => tiles.Count;

        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            var p = transform.position;
            return new Vector3Int(Cell(worldPosition.x - p.x, cellSize.x), Cell(worldPosition.y - p.y, cellSize.y), 0);
        }

        public Vector3 CellToWorld(Vector3Int cellPosition)
        {
            var p = transform.position;
            return new Vector3(p.x + cellPosition.x * cellSize.x, p.y + cellPosition.y * cellSize.y, p.z);
        }

        public Vector3 GetCellCenterWorld(Vector3Int cellPosition) => CellToWorld(cellPosition) + new Vector3(cellSize.x * 0.5f, cellSize.y * 0.5f, 0);

        static int Cell(float d, float size) => size != 0 ? (int)Math.Floor(d / size) : 0;
    }
}
