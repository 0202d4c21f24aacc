using UnityEngine;

namespace MonoEngine
{
    public interface IUIFromAssetMgr
    {
        UIFromAssetModel Model { get; }
        void Register(string uiName, System.Type type, GameObject asset);
        MonoBehaviour OpenWindow(string uiName, Transform trParent = null, UIOption option = UIOption.InFront);
        T OpenWindow<T>(string uiName, GameObject asset, Transform trParent = null, UIOption option = UIOption.InFront) where T : MonoBehaviour;
        T OpenWindow<T>(string uiName, Transform trParent = null, UIOption option = UIOption.InFront) where T : MonoBehaviour;
        void CloseWindow(string uiName, bool isDestroy = false);
    }
}
