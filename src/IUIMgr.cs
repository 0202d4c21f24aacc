using System;
using UnityEngine;

namespace MonoEngine
{
    public interface IUIMgr
    {
        UIModel Model { get; }
        void Register(string path, Type type);
        MonoBehaviour OpenWindow(string uiName, Transform trParent = null, UIOption option = UIOption.InFront);
        MonoBehaviour OpenWindow(string uiName, UIOption option = UIOption.InFront);
        T OpenWindow<T>(string uiName, Transform trParent = null, UIOption option = UIOption.InFront) where T : MonoBehaviour;
        T OpenWindow<T>(string uiName, UIOption option = UIOption.InFront) where T : MonoBehaviour;
    }
}
