/*
 * Callback that reports a pathfinding step with its from and to grid coordinates, node type, total
 * cost and cost.
 */
using System;


public delegate void PathFinderDebugHandler(Int32 fromX, Int32 fromY, Int32 x, Int32 y, PathFinderNodeType type, Int32 totalCost, Int32 cost);
