/*
 * Extension helpers that build slash-separated hierarchy paths and search a GameObject's
 * descendants by name.
 */
using UnityEngine;

public static class GameObjectUtil
{
    public static string GetPathName(this GameObject g) 
    {
        if (g.transform.parent == null)
        {
            return g.name;
        }

        // Only one parent level is included, so a Button under Panel under Canvas gives
        // "Panel/Button".
        return g.transform.parent.name + "/" + g.name;
    }

    public static string GetFullPathName(this GameObject g)
    {
        // The recursion stops at the root, so the same Button gives "Canvas/Panel/Button".
        if (g.transform.parent == null)
        {
            return g.name;
        }
        //递归获得
        return GetFullPathName(g.transform.parent.gameObject) + "/" + g.name;
    }

    public static GameObject FindChildGameObjectByName(this GameObject g,string name) 
    {
        // Each level checks all direct children, inactive ones included, before descending. A
        // shallow match therefore beats a deeper one under an earlier sibling, and g itself is
        // never matched.
        foreach (Transform t in g.transform)
        {
            if (t.gameObject.name == name)
            {
                return t.gameObject;
            }
        }

        foreach (Transform t in g.transform)
        {
            GameObject tg = FindChildGameObjectByName(t.gameObject, name);
            if (tg != null)
            {
                return tg;
            }
        }

        return null;
    }

    public static GameObject FindBoxInChildGameObjectByName(GameObject parent)
    {
        // The array includes parent itself but skips inactive descendants, and the first Transform
        // named "BOX" wins.
        Transform[] ays = parent.GetComponentsInChildren<Transform>();

        foreach (Transform t in ays)
        {
            if (t.name == "BOX")
            {
                return t.gameObject;
            }
        } 

        return null;
    }
}
