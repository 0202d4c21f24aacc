/*
 * Opens and closes UI windows built from prefab assets, keeping all its records in one
 * UIFromAssetModel. Register ties a name to a component type and a prefab. OpenWindow then either
 * reactivates the cached window for that name, or instantiates the prefab, adds the component,
 * caches the component and moves it to the front among its siblings. The generic overloads wrap
 * that call and fetch a component of T. CloseWindow either hides the cached window or has the
 * model destroy it along with its registration.
 */
using UnityEngine;


namespace MonoEngine
{
    public class UIFromAssetMgr : IUIFromAssetMgr
    {

        private UIFromAssetModel _model = new UIFromAssetModel();
        public UIFromAssetModel Model { get { return _model; } }


        /// <summary>
        /// Registering a name again replaces both its type and its prefab. A window already in
        /// CacheDic keeps the component and object it was built with.
        /// </summary>
        public void Register(string uiName, System.Type type, GameObject asset)
        {
            if (!Model.TypeDic.ContainsKey(uiName))
            {
                Debug.Log("注册名称" + uiName);
                Model.TypeDic.Add(uiName, type);


            }
            else
            {
                Debug.LogWarning(uiName + "已经注册,替换" + type);
                Model.TypeDic[uiName] = type;
            }


            if (!Model.AssetDic.ContainsKey(uiName))
            {
                Debug.Log("注册缓存" + uiName + "," + asset);
                Model.AssetDic.Add(uiName, asset);


            }
            else
            {
                Debug.Log("缓存已经存在" + uiName + "," + asset);

                Model.AssetDic[uiName] = asset;


            }
        }




        //1.直接打开界面
        public MonoBehaviour OpenWindow(string uiName, Transform trParent = null, UIOption option = UIOption.InFront)
        {
            bool isShowIndex = true;


            // Returns null for a name missing either record. The generic overloads guard against
            // this by checking IsRegister before calling.
            if (!_model.TypeDic.ContainsKey(uiName) || !_model.AssetDic.ContainsKey(uiName))
            {
                Debug.LogError("请使用Register方法注册UI对象！" + uiName);
                return null;
            }
            else
            {
                System.Type type = _model.TypeDic[uiName];
                GameObject asset = _model.AssetDic[uiName];


                ///缓存处理

                if (_model.CacheDic.ContainsKey(uiName))
                {
                    // A cached entry compares equal to null once Unity has destroyed its object,
                    // so the window is rebuilt from the prefab under the same name.
                    if (_model.CacheDic[uiName] == null)
                    {
                        GameObject go = GameObject.Instantiate(asset);
                        go.name = uiName;
                        // Without a parent the object stays at the scene root. SetParent with
                        // false keeps the prefab's local values, which the next lines reset to
                        // zero offset and unit scale.
                        if (trParent != null)
                            go.transform.SetParent(trParent, false);

                        //Local的对其
                        go.transform.localPosition = Vector3.zero;
                        go.transform.localScale = Vector3.one;

                        // AddComponent attaches the registered type at run time, so the prefab
                        // itself need not carry that component.
                        _model.CacheDic[uiName] = go.AddComponent(type) as MonoBehaviour;

                    }
                    else
                    {
                        // A hidden window is shown again with the state it was left in. trParent
                        // is not applied here, so the window keeps whatever parent it already had.
                        _model.CacheDic[uiName].gameObject.SetActive(true);

                    }

                    // A reopened window is listed once, not again if already present.
                    if (!_model.ActiveViewList.Contains(Model.CacheDic[uiName]))
                        _model.ActiveViewList.Add(Model.CacheDic[uiName]);
                    //调整层级
                    if (isShowIndex)
                        _model.CacheDic[uiName].transform.SetAsLastSibling();

                }
                else
                {
                    // This is the first open of this name: the window is built, cached and listed
                    // as active.
                    GameObject go = GameObject.Instantiate(asset);
                    go.name = uiName;
                    if (trParent != null)
                        go.transform.SetParent(trParent, false);

                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    MonoBehaviour script = go.AddComponent(type) as MonoBehaviour;
                    _model.CacheDic.Add(uiName, script);
                    _model.ActiveViewList.Add(script);

                    // A newly built window goes last, in front, as a cached one does.
                    if (isShowIndex)
                        script.transform.SetAsLastSibling();



                }


                // Every successful path returns the cached component for the name, whether it was
                // reused or newly built.
                return _model.CacheDic[uiName];

            }







        }


        //2.直接打开界面(泛型=>重新注册)
        public T OpenWindow<T>(string uiName, GameObject asset, Transform trParent = null, UIOption option = UIOption.InFront) where T : MonoBehaviour
        {

            // If the name is already registered, the asset and T given here do not replace the
            // stored type and prefab.
            if (!Model.IsRegister(uiName))
                Register(uiName, typeof(T), asset);

            // GetComponent<T> returns null when the opened object has no component of T, for
            // example when the name was registered with a different type.
            return OpenWindow(uiName, trParent, option).GetComponent<T>();
        }


        //3.直接打开界面(泛型=>已注册)
        public T OpenWindow<T>(string uiName, Transform trParent = null, UIOption option = UIOption.InFront) where T : MonoBehaviour
        {
            if (!Model.IsRegister(uiName))
            {
                Debug.LogError("先调用Register注册UI,或者使用另一个同名函数重载" + uiName);
                return null;
            }

            return OpenWindow(uiName, trParent, option).GetComponent<T>();
        }



        /// <summary>
        /// 关闭UI
        /// </summary>
        /// <param name="uiName"></param>
        /// <param name="isDestroy"></param>
        public void CloseWindow(string uiName, bool isDestroy = false)
        {

            // Destroying removes the window, its cache entry and its registration, so the name
            // must be registered again before it can reopen. Hiding keeps everything.
            if (isDestroy)
            {
                _model.RemoveView(uiName);
            }
            else
            {
                // An unknown name is ignored silently when hiding. A hidden window also stays in
                // ActiveViewList, because only destroying removes it from there.
                if (_model.CacheDic.ContainsKey(uiName))
                    UnityExtendFunc.SetActive(_model.CacheDic[uiName], false);
            }

        }
    }
}
