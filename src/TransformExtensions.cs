using UnityEngine;

public static class TransformExtensions
{
    //The first T on the transform or any child at any depth, inactive ones included
    public static T GetComponentFromChildrenRecursive<T>(this Transform transform) where T : Component
    {
        T found = transform.GetComponent<T>();
        for (int i = 0; found == null && i < transform.childCount; ++i)
            found = transform.GetChild(i).GetComponentFromChildrenRecursive<T>();
        return found;
    }
}
