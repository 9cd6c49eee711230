/*
 * Finds or adds components on scene objects located by name, by the name of a descendant, or by a
 * physics raycast from a screen point. Failed lookups return null, and the name-based ones log a
 * warning when the starting object is missing.
 */
using UnityEngine;

/// <summary>
/// Component操作相关
/// </summary>
public static class ComponentUtil
{
    public static T GetComponent<T>(string gameObjectName) where T : Component
    {
        // GameObject.Find matches only active objects, so an inactive object with this name yields
        // null.
        GameObject gameObject = GameObject.Find(gameObjectName);
        if (gameObject == null)
        {
            D.warn("Can not find " + gameObjectName);
            return null;
        }

        T t = gameObject.GetComponent<T>();
        if (t != null)
            return t;

        // Falls back to the descendants when the object itself has no T.
        t = gameObject.GetComponentInChildren<T>();
        if (t == null)
        {
            D.warn("can not get component " + typeof(T).Name);
        }
        return t;
    }

    public static T GetComponentInChild<T>(GameObject gameObject,string findGameObjectName) where T : Component
    {
        if (gameObject == null)
        {
            D.warn("Can not find Children Component" + findGameObjectName);
            return null;
        }
        T t = null;
        // The root counts only when its own name matches; otherwise the search moves on to its
        // descendants.
        if (gameObject.name == findGameObjectName)
        {
            t = gameObject.GetComponent<T>();
        }

        if (t != null)
            return t;

        // This array also holds the root's own T and covers only active descendants; the first one
        // whose object name matches wins, and null comes back without a warning if none does.
        T[] tAy = gameObject.GetComponentsInChildren<T>();
        for (int i = 0; i < tAy.Length; ++i)
        {
            if (tAy[i].gameObject.name == findGameObjectName)
            {
                t = tAy[i];
                break;
            }
        }
        return t;
    }

    public static T AddComponent<T>(string gameObjectName) where T : Component
    {
        GameObject gameObject = GameObject.Find(gameObjectName);
        if (gameObject == null)
        {
            D.warn("Can not find " + gameObjectName);
            return null;
        }
        return gameObject.AddComponent<T>();
    }

    /// <summary>
    /// get component via the touched position
    /// </summary>    
    /// <param name="mousePosition">x, y represents the position of mouse</param>
    /// <param name="distance">max distance of the raycast</param>
    public static T GetComponentByTouchedPos<T>(Vector3 mousePosition,float distance) where T : Component
    {
        // Camera.main must exist; the ray starts at the screen point and is tested against 3D
        // colliders up to distance.
        Ray ray = Camera.main.ScreenPointToRay(mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, distance)) 
        {
            // Only the hit collider's own object is searched, not its parents or children, so a T
            // anywhere else yields null.
            return hit.collider.gameObject.GetComponent<T>();
        }
        return null;
    }
}
