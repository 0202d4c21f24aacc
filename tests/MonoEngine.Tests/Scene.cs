using UnityEngine;

namespace MonoEngine.Tests
{
    static class Scene
    {
        // A new object with the given components, placed under parent.
        public static GameObject Child(Transform parent, string name, params System.Type[] types)
        {
            GameObject go = new GameObject(name, types);
            go.transform.SetParent(parent, false);
            return go;
        }
    }
}
