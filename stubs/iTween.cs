// Replacement for the iTween animation plug-in: no tween in time; MoveTo puts the object where the
// animation ends, at "position" or at the end of "path".
using System.Collections;
using UnityEngine;

public class iTween
{
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        if (args.ContainsKey("path"))
        {
            var path = (Transform[])args["path"];
            target.transform.position = path[path.Length - 1].position;
        }
        else
        {
            target.transform.position = (Vector3)args["position"];
        }
    }
}
