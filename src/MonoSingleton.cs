/*
 * Gives each MonoBehaviour subclass T one shared component, held in a static field that is
 * separate for every T. The getter reuses that field if it is set, or else searches the scene, or
 * else builds a new GameObject. Awake lets a component already in the scene claim the field, and
 * quitting the application clears it.
 */
namespace MonoEngine
{
    using UnityEngine;
    //单例UnityEngine.Object
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T m_Instance = null;

        //获得实例
        public static T instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = FindObjectOfType(typeof(T)) as T;
                    if (m_Instance == null)
                    {
                        m_Instance = new GameObject("Singleton of " + typeof(T), typeof(T)).GetComponent<T>();
                        ((MonoSingleton<T>)m_Instance).Init();
                    }
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// 启动时MonoInit()未启动,不会初始化该方法
        /// </summary>
        void Awake()
        {
            if (m_Instance == null)
            {
                m_Instance = this as T;
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public virtual void Init()
        {
        }

        void OnApplicationQuit()
        {
            m_Instance = null;
        }

    }
}
