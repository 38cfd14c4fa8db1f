/*
 * Generic A* search over nodes that implement IPathNode<T>. It uses straight-line Vector3 distance
 * both as the edge cost and as the heuristic. Calculate keeps open and closed lists and score
 * dictionaries keyed by node, so T needs consistent Equals and GetHashCode. Each step picks the
 * open node with the lowest f score by a linear scan and stops when that node equals goal.
 * Otherwise it relaxes the node's Connections, skipping invalid or closed neighbours. The path is
 * rebuilt from the came-from map with start first, or null is returned when the open list runs
 * out.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using SelneRo.Fight.Common;
using SelneRo.Fight;

namespace SelneRo.Fight.Util
{
    public static class AStarUtil
    {
        #region private functions ...


        /// <summary>
        /// Null, or a node flagged Invalid, counts as invalid.
        /// </summary>
        public static bool Invalid<T>(T inNode) where T : IPathNode<T>
        {
            if (inNode == null || inNode.Invalid)
                return true;
            else
                return false;
        }

        /// <summary>
        /// An invalid endpoint costs float.MaxValue, which makes paths through it score as
        /// unreachable.
        /// </summary>
        private static float Distance<T>(T start, T goal) where T : IPathNode<T>
        {
            if (Invalid(start) || Invalid(goal))
                return float.MaxValue;
            else
                return Vector3.Distance(start.Position, goal.Position);
        }

        private static float HeuristicCostEstimate<T>(T start, T goal) where T : IPathNode<T>
        {
            return Distance(start, goal);
        }

        /// <summary>
        /// Because the comparison uses &gt;, the last of several equal scores wins. Example: scores
        /// [3, 2, 2] pick index 2. An empty list would throw, but Calculate calls this only while
        /// the list is non-empty.
        /// </summary>
        private static T LowestScore<T>(List<T> openset, Dictionary<T, float> scores) where T : IPathNode<T>
        {
            int index = 0;
            float score = float.MaxValue;
            for (int i = 0; i < openset.Count; i++)
            {
                if (scores[openset[i]] > score) continue;
                index = i;
                score = scores[openset[i]];
            }
            return openset[index];
        }
        #endregion

        /// <returns>Calculate: return the result (list of path<T>), or null.</returns>
        public static List<T> Calculate<T>(T start, T goal) where T : IPathNode<T>
        {
            List<T> closedset = new List<T>();
            List<T> openset = new List<T>();
            openset.Add(start);
            Dictionary<T, T> camefrom = new Dictionary<T, T>();

            Dictionary<T, float> g_score = new Dictionary<T, float>();
            g_score[start] = 0;

            Dictionary<T, float> h_score = new Dictionary<T, float>();
            h_score[start] = HeuristicCostEstimate(start, goal);

            Dictionary<T, float> f_score = new Dictionary<T, float>();
            f_score[start] = h_score[start];

            while (openset.Count != 0)
            {
                T current = LowestScore(openset, f_score);
                // If start already equals goal, the result is a one-element list holding start.
                if (current.Equals(goal))
                {
                    //RecontructPath
                    List<T> path = new List<T>();
                    //return the path
                    ReconstructPath(camefrom, current, ref path);
                    return path;
                }
                openset.Remove(current);
                closedset.Add(current);
                foreach (T neighbor in current.Connections)
                {
                    // Closed nodes are never reopened. The straight-line heuristic keeps this
                    // correct, because by the triangle inequality it never overestimates.
                    if (Invalid(neighbor) || closedset.Contains(neighbor))
                        continue;
                    //The distance from start to a neighbor
                    float tentative_g_score = g_score[current] + Distance(current, neighbor);
                    bool isBetter = false;
                    if (!openset.Contains(neighbor))
                    {
                        openset.Add(neighbor);
                        isBetter = true;
                    }
                    else if (tentative_g_score < g_score[neighbor])
                        isBetter = true;
                    if (isBetter)
                    {
                        camefrom[neighbor] = current;
                        g_score[neighbor] = tentative_g_score;
                        h_score[neighbor] = HeuristicCostEstimate(neighbor, goal);
                        f_score[neighbor] = g_score[neighbor] + h_score[neighbor];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Recurses back to the node with no predecessor and adds nodes on the way out, so the path
        /// runs from start to current. Recursion depth equals the path length.
        /// </summary>
        private static void ReconstructPath<T>(Dictionary<T, T> came_from, T current_node, ref List<T> result) where T : IPathNode<T>
        {
            if (came_from.ContainsKey(current_node))
            {
                ReconstructPath(came_from, came_from[current_node], ref result);
                result.Add(current_node);
            }
            else
                result.Add(current_node);
        }
    }
}
