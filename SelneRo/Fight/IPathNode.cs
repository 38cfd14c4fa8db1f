using System.Collections.Generic;
using UnityEngine;

namespace SelneRo.Fight
{
    /// <summary>
    /// A node of a graph that AStarUtil searches: where it is, which nodes it connects to, and
    /// whether it can be used at all.
    /// </summary>
    public interface IPathNode<T>
    {
        bool Invalid { get; }

        List<T> Connections { get; }

        Vector3 Position { get; }
    }
}
