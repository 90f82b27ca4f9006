// Stand-in for NGUI's NGUITools: only the GameObject extension AddMissingComponent.
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// The object's T if it has one, else a new one.
    /// </summary>
    public static T AddMissingComponent<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        return component != null ? component : gameObject.AddComponent<T>();
    }
}
