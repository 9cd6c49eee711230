// Stand-in for the A* Pathfinding Project's Seeker component: a plain stand-in that finds no path.
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

/// <summary>
/// Asks for paths for its object. With no graph data to search, every path comes back empty
/// (unreachable); like the add-on, the answer arrives on a later frame, in Update.
/// </summary>
public class Seeker : MonoBehaviour
{
    private readonly List<KeyValuePair<Path, Action<Path>>> mPending = new List<KeyValuePair<Path, Action<Path>>>();

    public Path StartPath(Vector3 start, Vector3 end, Action<Path> callback)
    {
        Path p = new Path();
        mPending.Add(new KeyValuePair<Path, Action<Path>>(p, callback));
        return p;
    }

    private void Update()
    {
        if (mPending.Count == 0)
        {
            return;
        }
        KeyValuePair<Path, Action<Path>>[] done = mPending.ToArray();
        mPending.Clear();
        foreach (KeyValuePair<Path, Action<Path>> p in done)
        {
            if (p.Value != null)
            {
                p.Value(p.Key);
            }
        }
    }
}
