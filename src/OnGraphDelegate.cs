using Pathfinding;

/** Called when a graph has been fully scanned.
 * This is called at the end of the AstarPath.Scan function
 */
public delegate void OnGraphDelegate(NavGraph graph);
