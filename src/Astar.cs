/*
 * Finds grid routes with A*, leaving the start block, neighbour lookup and both cost functions to
 * a subclass. CalculateRouteTo and CalculateRouteToSorted run the same loop. They seed an open
 * list with the start square, then repeatedly take the square of lowest F, close it and score its
 * neighbours. When the destination square is taken, ReconstructPath follows its Parent links back
 * to the start. The first variant scans with GetIndexOfSmallest each pass, while the second keeps
 * the list sorted with CmpFunc and reads its head; GetCheapestDestination instead reads the shared
 * Map to swap a costly destination for a cheaper neighbour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A* path finder algorithm implementation.
/// </summary>
public abstract class Astar
{
    /// <summary>
    /// Abstract. Get current block.
    /// </summary>
    protected abstract IBlock CurrentBlock { get; }

    /// <summary>
    /// Abstract. Get adjacent blocks by IBlock
    /// </summary>
    /// <param name="block">Parent block.</param>
    /// <returns>Datatype: <c>IEnumerable</c>.</returns>
    protected abstract IEnumerable GetAdjacentBlocks(IBlock block);

    /// <summary>
    /// Abstract. Get current move cost.
    /// </summary>
    /// <param name="a">Current block.</param>
    /// <param name="b">Adjacent block.</param>
    /// <returns>Datatype: <c>float</c>.</returns>
    protected abstract float CalculateMovementCost(IBlock a, IBlock b);

    /// <summary>
    /// Abstract. Get estimated move cost.
    /// </summary>
    /// <param name="start">Start block.</param>
    /// <param name="destination">End block.</param>
    /// <returns>Datatype: <c>float</c>.</returns>
    protected abstract float CalculateEstimatedMovementCost(IBlock start, IBlock destination);

    /// <summary>
    /// Get cheapest block.
    /// </summary>
    /// <returns>The cheapest destination.</returns>
    /// <param name="destination">End block.</param>
    public Block GetCheapestDestination(Block destination) 
    {
        Block cheapestBlock = destination;
        // A destination whose cost is zero or below is returned unchanged; otherwise only its own
        // ring of neighbours is examined, never blocks further out.
        if (cheapestBlock.Cost > 0) 
        {
            Block[] allAdjacentBlocks = Map.current.AllAdjacentBlocks(cheapestBlock);
            if (allAdjacentBlocks != null) 
            {
                
                // Strict less-than keeps the first of equally cheap blocks; e.g. a destination of
                // cost 5 with walkable neighbours costing 4, 2 and 0 in that order moves to 4,
                // then 2, then 0 and stops there.
                foreach (Block block in allAdjacentBlocks) 
                {
                    if (block == null) 
                    {
                        continue;
                    }
                    // Closed and locked blocks are skipped, so a replacement is always walkable;
                    // the destination itself is not tested here.
                    if (!block.IsWalkable) 
                    {
                        continue;
                    }
                    if (block.Cost < cheapestBlock.Cost) 
                    {
                        cheapestBlock = block;
                        // Zero is taken as the floor, so the scan ends as soon as a free block is
                        // found.
                        if (cheapestBlock.Cost == 0)
                        {
                            break;
                        }
                    }
                }
            }
        }
        return cheapestBlock;
    }

    /// <summary>
    /// Get index of the smallest.
    /// </summary>
    /// <returns>The index of smallest.</returns>
    /// <param name="list">List.</param>
    public int GetIndexOfSmallest(List<AstarSquare> list) 
    {
        // The list must hold at least one square, since list[0] is read before the loop. Ties keep
        // the lower index because only a strictly smaller F replaces the best; e.g. F values 7, 3,
        // 3 give index 1.
        int count = list.Count;
        int result = 0;
        float smallestF = list [0].F;
        for (int j = 0; j < count; j++) 
        {
            if (list[j].F < smallestF) 
            {
                result = j;
                smallestF = list[j].F;
            }
        }
        return result;
    }

    /// <summary>
    /// Find path to destination block.
    /// </summary>
    /// <returns>The routes.</returns>
    /// <param name="destination">End block.</param>
    public List<IBlock> CalculateRouteTo(IBlock destination) 
    {
        // A null destination yields null, the same result as finding no route.
        if (destination == null) 
        {
            return null;
        }

        List<AstarSquare> openList = new List<AstarSquare>();
        List<AstarSquare> closeList = new List<AstarSquare>();
        
        // The start square has no parent, which is what ends the walk in ReconstructPath; with G
        // at zero its F is just the estimate.
        AstarSquare startNode = new AstarSquare(CurrentBlock, null);
        startNode.G = 0f;
        startNode.H = CalculateEstimatedMovementCost(CurrentBlock, destination);
        startNode.F = startNode.H;
        openList.Add(startNode);

        while (openList.Count > 0) 
        {
            int currentIndex = GetIndexOfSmallest(openList);
            AstarSquare currentNode = openList[currentIndex];
            // The goal test happens when a square is taken from the open list, not when it is
            // first added, so a cheaper route found meanwhile can still replace it. Blocks are
            // compared by reference.
            if (currentNode.MapBlock == destination) 
            {
                return ReconstructPath(currentNode);
            }
            // Closing the square before scoring neighbours means a neighbour leading back to it is
            // rejected by the closed-list check.
            openList.RemoveAt(currentIndex);
            closeList.Add(currentNode);
            IEnumerable adjacentBlocks = GetAdjacentBlocks(currentNode.MapBlock);
            foreach (IBlock neighborBlock_ in adjacentBlocks) 
            {
                IBlock neighborBlock = neighborBlock_;
                if (neighborBlock == null) 
                {
                    continue;
                }
                AstarSquare neighborNode = new AstarSquare(neighborBlock, currentNode);
                // Neighbours are scored only when the current block is walkable; a non-walkable
                // current block, such as a blocked start, is closed without adding anything, which
                // can leave the open list empty and end in null.
                if ((currentNode.MapBlock.IsWalkable) && 
                    (!closeList.Exists(x => x.MapBlock == neighborBlock))) 
                {
                    // Lookup by block keeps each block in the open list at most once.
                    AstarSquare neighborNodeInOpen = openList.Find(x => x.MapBlock == neighborBlock);
                    // G is the cost from the start through currentNode; e.g. G 20 plus a step cost
                    // of 28.3 gives 48.3.
                    float tentativeG = currentNode.G + CalculateMovementCost(currentNode.MapBlock, neighborBlock);
                    if (neighborNodeInOpen == null) 
                    {
                        neighborNode.G = tentativeG;
                        neighborNode.H = CalculateEstimatedMovementCost(neighborBlock, destination);
                        neighborNode.F = neighborNode.G + neighborNode.H;
                        openList.Add(neighborNode);
                    } 
                    else if (tentativeG < neighborNodeInOpen.G) 
                    {
                        // H is kept because it depends only on the block and the destination, so
                        // only G and F change.
                        neighborNodeInOpen.G = tentativeG;
                        neighborNodeInOpen.F = tentativeG + neighborNodeInOpen.H;
                        // The cheaper path reaches this block from currentNode, so it becomes the
                        // parent.
                        neighborNodeInOpen.Parent = currentNode;
                    }
                }
            }
        }
        // The open list ran out without reaching the destination, so there is no route.
        return null;
    }

    /// <summary>
    /// Finds path to destination block.
    /// </summary>
    /// <returns>The routes.</returns>
    /// <param name="destination">End block.</param>
    public List<IBlock> CalculateRouteToSorted(IBlock destination) 
    {
        if (destination == null) 
        {
            return null;
        }
        
        List<AstarSquare> openList = new List<AstarSquare>();
        List<AstarSquare> closeList = new List<AstarSquare>();
        
        AstarSquare startNode = new AstarSquare(CurrentBlock, null);
        startNode.G = 0f;
        startNode.H = CalculateEstimatedMovementCost(CurrentBlock, destination);
        startNode.F = startNode.H;
        openList.Add(startNode);

        // The open list stays in ascending F order, so index 0 is the cheapest square; the start
        // list of one needs no sort.
        while (openList.Count > 0) 
        {
            AstarSquare currentNode = openList[0]; // 0 [because we sort list]
            if (currentNode.MapBlock == destination) 
            {
                return ReconstructPath(currentNode);
            }
            openList.RemoveAt(0);
            closeList.Add(currentNode);

            // Флаг пересортировки.
            bool sort = false;

            IEnumerable adjacentBlocks = GetAdjacentBlocks(currentNode.MapBlock);
            foreach (IBlock neighborBlock_ in adjacentBlocks) 
            {
                IBlock neighborBlock = neighborBlock_;
                if (neighborBlock == null) 
                {
                    continue;
                }
                AstarSquare neighborNode = new AstarSquare(neighborBlock, currentNode);
                if ((currentNode.MapBlock.IsWalkable) && 
                    (!closeList.Exists(x => x.MapBlock == neighborBlock))) 
                {
                    AstarSquare neighborNodeInOpen = openList.Find(x => x.MapBlock == neighborBlock);
                    float tentativeG = currentNode.G + CalculateMovementCost(currentNode.MapBlock, neighborBlock);
                    if (neighborNodeInOpen == null) 
                    {
                        neighborNode.G = tentativeG;
                        neighborNode.H = CalculateEstimatedMovementCost(neighborBlock, destination);
                        neighborNode.F = neighborNode.G + neighborNode.H;
                        openList.Add(neighborNode);
                        sort = true;
                    } 
                    else if (tentativeG < neighborNodeInOpen.G) 
                    {
                        neighborNodeInOpen.G = tentativeG;
                        neighborNodeInOpen.F = tentativeG + neighborNodeInOpen.H;
                        neighborNodeInOpen.Parent = currentNode;
                        sort = true;
                    }
                }
            }

            // Сортируем.
            if(sort)
            {
                // Sorting once after all neighbours, and only when one was added or lowered, keeps
                // index 0 the minimum for the next pass. List.Sort is not stable, so squares of
                // equal F may come out in any order, unlike the lowest-index rule of
                // CalculateRouteTo.
                openList.Sort(CmpFunc);
            }
        }
        return null;
    }
    
    /// <summary>
    /// Constructs the path.
    /// </summary>
    /// <returns>The path.</returns>
    /// <param name="lastNode">Last node.</param>
    protected virtual List<IBlock> ReconstructPath(AstarSquare lastNode) 
    {
        // Walking Parent links from the goal and inserting at the front orders the route from
        // start to destination, both included; e.g. the chain D to C to S gives [S, C, D].
        List<IBlock> route = new List<IBlock>();
        AstarSquare currentNode = lastNode;
        while (currentNode != null) 
        {
            route.Insert(0, currentNode.MapBlock);
            currentNode = currentNode.Parent;
        }
        return route;
    }

    /// <summary>
    /// F less ? Cmp function for sorting open list. 
    /// </summary>
    /// <returns>Less or greater.</returns>
    /// <param name="x">Comparable element.</param>
    /// <param name="y">Comparable element.</param>
    private static int CmpFunc(AstarSquare x, AstarSquare y) 
    {
        // Orders by ascending F: -1 when x is cheaper, 0 on equal F, otherwise 1.
        float xF = x.F,
              yF = y.F;
        if (xF < yF) 
        { 
            return -1; 
        }
        if (xF == yF) 
        { 
            return 0; 
        }
        return 1;
    }
}
