// Stand-in for iTween: Hash, and MoveTo and RotateTo, which put the object at the target at once.
using System.Collections;
using UnityEngine;

public class iTween
{
    public enum EaseType { linear }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        object to = args["position"];
        target.transform.position = to is Transform t ? t.position : (Vector3)to;
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        object to = args["rotation"];
        target.transform.rotation = to is Transform t ? t.rotation : Quaternion.Euler((Vector3)to);
    }
}
