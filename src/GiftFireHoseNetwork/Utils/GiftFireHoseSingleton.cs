/*
 * Lazy singleton for plain classes: the first read of Instance creates T under a lock through its
 * parameterless constructor, and every later read returns that same object.
 */
namespace GiftFireHoseNetwork.Utils
{
    public class GiftFireHoseSingleton<T> where T : new()
    {
        static object _lock = new object();

        static T _instance = default(T);

        public GiftFireHoseSingleton() { }

        /// <summary>
        /// Instance does not call this hook.
        /// </summary>
        public virtual void OnStart() { }

        /// <summary>
        /// 取单例
        /// </summary>
        public static T Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance != null)
                    {
                        return _instance;
                    }
                    else
                    {
                        T instance = new T();
                        _instance = instance;
                        return _instance;
                    }
                }
            }
        }
    }
}
