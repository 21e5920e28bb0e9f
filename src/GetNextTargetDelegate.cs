/*
 * Signature for a callback that maps a path and position to points.
 */
using UnityEngine;
using Pathfinding;

public delegate Vector3[] GetNextTargetDelegate (Path p, Vector3 currentPosition);
