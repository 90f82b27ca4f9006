/*
 * Gives each MonoBehaviour subclass T one shared instance, found or created when first needed. The
 * Instance getter first searches the loaded scenes for an existing T. If there is none, it reuses
 * a GameObject named after T or creates one, adds the component, and marks it DontDestroyOnLoad so
 * it survives scene loads.
 */
using UnityEngine;

namespace Jalsarix.Mediation
{
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        protected static T instance;
        public static T Instance
        {
            get
            {
                // Unity's overloaded == treats a destroyed component as null, so after the
                // instance is destroyed the next access searches again.
                if (instance == null)
                {

                    instance = FindObjectOfType<T>();
                    // When several T components exist, the first one found is returned without
                    // being marked DontDestroyOnLoad.
                    if (FindObjectsOfType<T>().Length > 1)
                    {
                        return instance;
                    }
                    if (instance == null)
                    {
                        string instanceName = typeof(T).Name;
                        GameObject gameObject = GameObject.Find(instanceName);
                        if (gameObject == null)
                        {
                            gameObject = new GameObject(instanceName);
                        }
                        instance = gameObject.AddComponent<T>();
                        DontDestroyOnLoad(gameObject);
                    }
                }
                return instance;
            }
        }
    }
}
