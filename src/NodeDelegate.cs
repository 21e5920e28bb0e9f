/*
 * Signature for a callback that receives one graph node and returns nothing.
 */
using Pathfinding;

public delegate void NodeDelegate(GraphNode node);
