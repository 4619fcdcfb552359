/*
 * Decides each physics step whether the body stands on ground or on a walkable slope. It spreads
 * `groundedRayCount` downward rays along the collider's bottom edge, inset by `groundedRayBuffer`
 * on each side, and casts them against `groundLayer`. It picks a hit, keeping it as
 * `currentGround` and the last ground in `prevGround`. `SlopeVector` and the relative velocity
 * properties read those hits for movement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GroundChecker : MonoBehaviour
{
    // SERIALIZED VARS
    [Header("GROUND")]
    [SerializeField] private bool _isGrounded; 
    public int groundedRayCount = 3;
    public float groundedRayLength = 0.1f;
    [Range(0f, 0.3f)] public float groundedRayBuffer = 0.1f;
    [SerializeField] private bool _onSlope; 
    public float maxSlopeAngle = 45f;

    // PUBLIC ATTRIBS
    public Collider2D bodyCol;
    public LayerMask groundLayer;
    public bool IsGrounded
    {
        get { return _isGrounded; } 
    }
    public bool OnSlope
    {
        get { return _onSlope; } 
    }

    // PRIVATE ATTRIBS
    private RayRange _raysDown;

    #region UNITY_EVENTS
    private void FixedUpdate()
    {
        CalculateRaysDown();
        CalculateGroundedState();
    }
    #endregion

    #region HELPER
    private void CalculateRaysDown()
    {
        // This is a horizontal segment at the collider's bottom: with bounds x from 0 to 1 and a
        // buffer of 0.1, the rays span 0.1 to 0.9.
        _raysDown = new RayRange(
            bodyCol.bounds.min.x + groundedRayBuffer, bodyCol.bounds.min.y, 
            bodyCol.bounds.max.x - groundedRayBuffer, bodyCol.bounds.min.y, Vector2.down);
    }

    private void CalculateGroundedState()
    {
        var hits = GroundHits();

        // No ground
        if (!hits.Any(g => g.hit)) {
            _isGrounded = false;
            _onSlope = false;
            // Going airborne keeps the last ground in `prevGround`, so `PrevRelativeVel` still
            // reports that platform's velocity.
            if (currentGround)
            {
                prevGround = currentGround;
            }
            currentGround = new RaycastHit2D();
            return; 
        }

        // On ground
        var horizontalHit = hits.FirstOrDefault(g => g.hit && g.slopeAngle == 0f);
        if (horizontalHit.hit)
        {
            _isGrounded = true;
            _onSlope = false;
            currentGround = horizontalHit.hit;
            prevGround = currentGround;
            return;
        }

        // On slope
        var slopeHit = hits.FirstOrDefault(g => g.hit && g.slopeAngle <= maxSlopeAngle);
        if (slopeHit.hit)
        {
            _isGrounded = true;
            _onSlope = true;
            currentGround = slopeHit.hit;
            prevGround = currentGround;
            return;
        }

        // Off ground
        _isGrounded = false;
        _onSlope = false;
        prevGround = currentGround;
        currentGround = new RaycastHit2D();
    }

    internal RaycastHit2D currentGround;
    internal RaycastHit2D prevGround;

    private IEnumerable<GroundInfo> GroundHits()
    {
        // Rays farthest from `CenterRayPos` come first, so outer rays are preferred when several
        // hits qualify.
        var hits = _raysDown.EvaluateRayPositions(groundedRayCount)
            .OrderByDescending(p => (_raysDown.CenterRayPos - p).sqrMagnitude)
            .Select(rp => Physics2D.Raycast(rp, _raysDown.Dir, groundedRayLength, groundLayer));
        // This is the angle in degrees between world up and the surface normal: 0 for a floor, 90
        // for a wall.
        var angles = hits.Select(h => Vector3.Angle(Vector3.up, h.normal));
        return hits.Zip(angles, (h, a) => new GroundInfo { hit = h, slopeAngle = a });
    }

    internal Vector2 SlopeVector(Vector2 moveVector)
    {
        // A near-zero input returns zero instead of normalizing a zero-length projection.
        if (moveVector.magnitude < 0.0000001f)
        {
            return Vector2.zero;
        }
        else
        {
            // Removes the component along the ground normal so the direction follows the surface;
            // on flat ground an input of (1,0) stays (1,0).
            return Vector3.ProjectOnPlane(moveVector, currentGround.normal).normalized;
        }
    }

    internal Vector2 RelativeVel
    {
        get 
        {
            // Returns zero when there is no ground or the ground has no `Rigidbody2D`.
            if (!currentGround || !currentGround.rigidbody)
            {
                return Vector2.zero;
            }   
            return currentGround.rigidbody.velocity;
        }
    }

    internal Vector2 PrevRelativeVel
    {
        get
        {
            if (!prevGround || !prevGround.rigidbody)
            {
                return Vector2.zero;
            }
            return prevGround.rigidbody.velocity;
        }
    }

    public struct GroundInfo
    {
        public RaycastHit2D hit;
        public float slopeAngle;
    }
    #endregion

    private void OnDrawGizmos()
    {
        // Recomputed here so the rays also draw outside play mode.
        CalculateRaysDown();
        Gizmos.color = Color.blue;
        List<RayRange> allRays = new List<RayRange>();
        allRays.Add(_raysDown);
        foreach (var rs in allRays)
        {
            foreach (var rp in rs.EvaluateRayPositions(groundedRayCount))
            {
                Gizmos.DrawRay(rp, rs.Dir * groundedRayLength);
            }
        }
    }
}
