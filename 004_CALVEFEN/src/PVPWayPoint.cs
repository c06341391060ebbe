/*
 * A way point type that adds no members to WayPoint.
 */
using UnityEngine;

public class PVPWayPoint : WayPoint
{
}
