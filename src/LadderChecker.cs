/*
 * Tracks ladder contact through `ITriggerAcceptor`. Entering records the collider's `Tilemap` and
 * sets `OnLadder`. Leaving clears `OnLadder` and `_disableHoldLatching` but keeps the tilemap, and
 * `Init` clears all three.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;

public class LadderChecker : MonoBehaviour, ITriggerAcceptor
{
    // SERIALIZED VARS
    [Header("LADDER")]
    [SerializeField] private bool _onLadder;
    public int ladderRayCount = 3;
    public float ladderBoundsRayLength = 0.1f;

    // PUBLIC ATTRIBS
    public BoxCollider2D bodyCol;
    public bool OnLadder
    {
        get { return _onLadder; }
    }

    [ReadOnly] public Tilemap ladderTilemap;
    public Vector2 LadderTileCenter
    {
        get
        {
            Vector3Int selfCenter = ladderTilemap.WorldToCell(bodyCol.bounds.center);
            // Checks the eight neighbour cells in `Dir8` order, then the body's own cell last, and
            // takes the first that holds a tile. At least one must hold a tile, or `closestTile`
            // is null.
            var closestTile = CalvotroUtils.GetEnumValues<Dir8>().Select(c => c.ToVecInt()).Append(Vector2Int.zero)
                .Select(ci => new { cell = selfCenter + (Vector3Int)ci, tile = ladderTilemap.GetTile(selfCenter + (Vector3Int)ci) })
                .ToDebuggableList().FirstOrDefault(o => o.tile != null);
            // `CellToWorld` gives the cell's corner, so adding half a cell gives its center.
            return ladderTilemap.CellToWorld(closestTile.cell) + ladderTilemap.cellSize * 0.5f;
        }
    }
    [ReadOnly] public bool _disableHoldLatching;

    // ITRIGGERACCEPTOR
    public void _OnTriggerEnter2D(Collider2D collision)
    {
        _onLadder = true;
        ladderTilemap = collision.GetComponent<Tilemap>();
    }

    public void _OnTriggerExit2D(Collider2D collision)
    {
        _onLadder = false;
        _disableHoldLatching = false;
    }

    // FUNCTIONS
    public void Init()
    {
        _onLadder = false;
        _disableHoldLatching = false;
        ladderTilemap = null;
    }
}
