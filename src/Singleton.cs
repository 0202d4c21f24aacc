/*
 * Keeps one lazily created object per type in a static dictionary. GetInstance builds the object
 * with its parameterless constructor on the first request and returns that same object afterwards.
 * RemoveInstance drops the entry, so the next request builds a fresh object.
 */
using System;
using System.Collections.Generic;
using MonoEngine;
using UnityEngine;


namespace MonoEngine
{
    //单例,不依赖于UnityEngine
    //！！记得强制把单例置为null
    public static class Singleton
    {
        //static property
        private static Dictionary<Type, object> singleIns = new Dictionary<Type, object>();

        public static T GetInstance<T>() where T : class
        {
            Type type = typeof(T);
            if (!singleIns.ContainsKey(type))
            {
                // Activator.CreateInstance<T> needs a public parameterless constructor and throws
                // if T has none.
                T newSingleInstance = Activator.CreateInstance<T>();
                singleIns.Add(type, newSingleInstance);
            }

            return (T)singleIns[type];
        }
        public static void RemoveInstance<T>() where T : class
        {
            Type type = typeof(T);
            if (singleIns.ContainsKey(type))
            {
                singleIns.Remove(type);
            }
        }


    }
}
