using Pathfinding;

/** Delegate for paths, passes the path that has been calculated.
  * \see \ref callbacks
  */
public delegate void OnPathDelegate (Path p);
