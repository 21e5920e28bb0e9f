using Pathfinding;

/** Called during every #AstarPath.Scan. */
public delegate void OnScanStatus(Progress progress);
