/*
 * Lazily resolves one component of type T. It first reuses any instance already in the scene;
 * otherwise it reuses or creates a GameObject named after the type, adds T to it and marks that
 * object to survive scene loads.
 */
using UnityEngine;

namespace GiftFireHoseNetwork
{
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        protected static T instance;
        protected MonoSingleton() { }

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();

                    //多个实例提示
                    if (FindObjectsOfType<T>().Length > 1) return instance;

                    if (instance == null)
                    {
                        // 创建这个对象的梯子
                        var name = typeof(T).Name;
                        // An existing object with the type's name is reused, so the component is
                        // added to that object instead of a new one.
                        var objGo = GameObject.Find(name);
                        if (objGo == null)
                        {
                            objGo = new GameObject(name);
                        }

                        // 获取这个梯子的上实例
                        instance = objGo.AddComponent<T>();

                        // 加载时保持
                        DontDestroyOnLoad(objGo);
                    }
                }
                return instance;
            }
        }
    }
}
