/*
 * Keeps a registry of UI prefabs keyed by their Resources path, then opens, reuses, hides and
 * destroys view instances through one shared UIModel. That model holds the registration maps, the
 * instance cache and the list of open views. Register must run for a name before OpenWindow can
 * create it, because every OpenWindow variant looks up both the path and the component Type under
 * that same name. The four OpenWindow overloads share one flow: apply the UIOption to existing
 * views, check registration, then reuse the cached instance or load "UI/" + path and attach the
 * registered component. GetFrontView and BubbleSort find the open view drawn last by ordering the
 * open list by sibling index.
 */
using MonoEngine.Timers;
using UnityEngine;
using System.IO;
using System;

namespace MonoEngine {
    public class UIMgr : IUIMgr {
        /// <summary>
        /// The only model this manager reads and writes; the Model property hands out this same
        /// object, so callers that edit its dictionaries change what OpenWindow sees.
        /// </summary>
        private UIModel _model = new UIModel();

        public UIModel Model {
            get { return _model; }
        }

        /// <summary>
        /// The path is both the key and the stored value, so the name later passed to OpenWindow
        /// must be this exact path string. An empty path is ignored, and a key already present is
        /// overwritten with a warning, where a plain Dictionary.Add would throw.
        /// </summary>
        public void Register(string path, Type type) {
            if (path.Equals(string.Empty)) return;
            if (_model.PathDic.ContainsKey(path)) {
                Debug.LogWarning("UI已经存在，替换:" + path);
                _model.PathDic[path] = path;
                _model.TypeDic[path] = type;
            }
            else if (_model.TypeDic.ContainsKey(Path.GetFileNameWithoutExtension(path))) {
                // Reached when the full path is new but a TypeDic key equals its bare file name:
                // registering "Panels/Login" while "Login" is registered logs the warning and adds
                // a second entry under "Panels/Login", leaving "Login" in place.
                Debug.LogWarning("UI已经存在,替换:" + type);
                _model.PathDic[path] = path;
                _model.TypeDic[path] = type;
            }
            else {
                _model.PathDic.Add(path, path);
                _model.TypeDic.Add(path, type);
            }
        }

        /// <summary>
        /// Applies option first, then returns the view component registered under uiName, creating
        /// it under trParent when no live instance exists. InFront, and any option not listed in
        /// the switch, marks the view to move to the last sibling slot, which draws it over its
        /// siblings. CloseFront, CloseOther and the default go on to open uiName, while CloseSelf
        /// and Destroy return early.
        /// </summary>
        public MonoBehaviour OpenWindow(string uiName, Transform trParent = null, UIOption option = UIOption.InFront) {
            bool isToFront = false; //是否置顶
            switch (option) {
                case UIOption.CloseSelf:
                    // CloseSelf acts only on a cached instance and skips the registration check,
                    // so a name that was never opened returns null without an error log; the view
                    // also stays in ActiveViewList.
                    if (_model.CacheDic.ContainsKey(uiName)) _model.CacheDic[uiName].SetActive(false);
                    return _model.CacheDic.ContainsKey(uiName) ? Model.CacheDic[uiName] : null;
                case UIOption.CloseFront:
                    // GetFrontView sorts ActiveViewList in place and takes its last entry, so at
                    // least one view must be listed.
                    GetFrontView(_model.ActiveViewList).SetActive(false);
                    break;
                case UIOption.CloseOther:
                    // Every listed view is deactivated but kept in ActiveViewList, so the view
                    // opened below joins them in the list.
                    for (var i = 0; i < Model.ActiveViewList.Count; i++) {
                        _model.ActiveViewList[i].SetActive(false);
                    }
                    break;
                case UIOption.Destroy:
                    // RemoveView also drops the registration, so the name has to go through
                    // Register again before it can be reopened.
                    _model.RemoveView(uiName);
                    return null;
                default:
                    isToFront = true;
                    break;
            }
            // Both maps are checked because Register writes them together and RemoveView deletes
            // from both; a name missing from either is treated as unregistered.
            if (!_model.PathDic.ContainsKey(uiName) || !_model.TypeDic.ContainsKey(uiName)) {
                Debug.LogError("请使用Register方法注册UI对象！" + uiName);
                return null;
            }
            string path = _model.PathDic[uiName];
            Type type = _model.TypeDic[uiName];
            // A cached entry can point to an instance Unity has since destroyed; Unity's
            // overloaded == makes such an object compare equal to null, which is how the next
            // check tells a dead entry from a hidden one.
            if (_model.CacheDic.ContainsKey(uiName)) {
                if (_model.CacheDic[uiName] == null) {
                    // Dead entries are purged from the open list first, so later GetSiblingIndex
                    // calls in GetFrontView are not made on destroyed views.
                    _model.ActiveViewList.RemoveAll(v => v == null);
                    GameObject ui = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/" + path));
                    // The instance is named after the file name without extension, so
                    // "Panels/Login" gives "Login" instead of Unity's "(Clone)" suffixed name.
                    ui.name = Path.GetFileNameWithoutExtension(path);
                    // SetParent with worldPositionStays false keeps the prefab's local values
                    // under the new parent; position and scale are then reset to the parent's
                    // origin and unit scale.
                    if (trParent != null)
                        ui.transform.SetParent(trParent, false);
                    ui.transform.localPosition = Vector3.zero;
                    ui.transform.localScale = Vector3.one;
                    // AddComponent attaches the registered Type at runtime rather than expecting
                    // it on the prefab; the as-cast yields null if that Type is not a
                    // MonoBehaviour.
                    _model.CacheDic[uiName] = ui.AddComponent(type) as MonoBehaviour;
                }
                else {
                    // A live cached instance is reactivated instead of reloaded, so it keeps the
                    // state it held while hidden.
                    _model.CacheDic[uiName].gameObject.SetActive(true);
                }
                // A view that is already listed is not listed a second time.
                if (!_model.ActiveViewList.Contains(Model.CacheDic[uiName])) _model.ActiveViewList.Add(Model.CacheDic[uiName]);
                if (isToFront) _model.CacheDic[uiName].transform.SetAsLastSibling();
            }
            else {
                GameObject ui = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/" + path));
                ui.name = Path.GetFileNameWithoutExtension(path);
                if (trParent != null)
                    ui.transform.SetParent(trParent, false);
                ui.transform.localPosition = Vector3.zero;
                ui.transform.localScale = Vector3.one;
                MonoBehaviour mono = ui.AddComponent(type) as MonoBehaviour;
                // First open of this name: the new instance is recorded in both the cache and the
                // open list.
                _model.CacheDic.Add(uiName, mono);
                _model.ActiveViewList.Add(mono);
                // A newly created view also goes to the last slot, in front of its siblings.
                if (isToFront) mono.transform.SetAsLastSibling();
            }

            return _model.CacheDic[uiName];
        }

        /// <summary>
        /// Same flow as the overload above, but it never reparents: new instances stay where
        /// Instantiate puts them, at the scene root, before their local position and scale are
        /// reset.
        /// </summary>
        public MonoBehaviour OpenWindow(string uiName, UIOption option = UIOption.InFront) {
            bool isToFront = false; //是否置顶
            switch (option) {
                case UIOption.CloseSelf:
                    if (_model.CacheDic.ContainsKey(uiName)) _model.CacheDic[uiName].SetActive(false);
                    return _model.CacheDic.ContainsKey(uiName) ? Model.CacheDic[uiName] : null;
                case UIOption.CloseFront:
                    GetFrontView(_model.ActiveViewList).SetActive(false);
                    break;
                case UIOption.CloseOther:
                    for (var i = 0; i < Model.ActiveViewList.Count; i++) {
                        _model.ActiveViewList[i].SetActive(false);
                    }
                    break;
                case UIOption.Destroy:
                    _model.RemoveView(uiName);
                    return null;
                default:
                    isToFront = true;
                    break;
            }
            if (!_model.PathDic.ContainsKey(uiName) || !_model.TypeDic.ContainsKey(uiName)) {
                Debug.LogError("请使用Register方法注册UI对象！" + uiName);
                return null;
            }
            string path = _model.PathDic[uiName];
            Type type = _model.TypeDic[uiName];
            if (_model.CacheDic.ContainsKey(uiName)) {
                if (_model.CacheDic[uiName] == null) {
                    _model.ActiveViewList.RemoveAll(v => v == null);
                    GameObject ui = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/" + path));
                    ui.name = Path.GetFileNameWithoutExtension(path);
                    ui.transform.localPosition = Vector3.zero;
                    ui.transform.localScale = Vector3.one;
                    _model.CacheDic[uiName] = ui.AddComponent(type) as MonoBehaviour;
                }
                else {
                    _model.CacheDic[uiName].gameObject.SetActive(true);
                }
                if (!_model.ActiveViewList.Contains(Model.CacheDic[uiName])) _model.ActiveViewList.Add(Model.CacheDic[uiName]);
                if (isToFront) _model.CacheDic[uiName].transform.SetAsLastSibling();
            }
            else {
                GameObject ui = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/" + path));
                ui.name = Path.GetFileNameWithoutExtension(path);
                ui.transform.localPosition = Vector3.zero;
                ui.transform.localScale = Vector3.one;
                MonoBehaviour mono = ui.AddComponent(type) as MonoBehaviour;
                _model.CacheDic.Add(uiName, mono);
                _model.ActiveViewList.Add(mono);
                if (isToFront) mono.transform.SetAsLastSibling();
            }

            return _model.CacheDic[uiName];
        }

        /// <summary>
        /// Same flow as the first overload, but the result comes from GetComponent&lt;T&gt; on the
        /// view's GameObject, so T may be any MonoBehaviour on that object, not only the registered
        /// Type; when none is attached the call returns null.
        /// </summary>
        public T OpenWindow<T>(string uiName, Transform trParent = null, UIOption option = UIOption.InFront) where T : MonoBehaviour {
            bool isToFront = false; //是否置顶
            switch (option) {
                case UIOption.CloseSelf:
                    if (_model.CacheDic.ContainsKey(uiName)) _model.CacheDic[uiName].SetActive(false);
                    // Returns default(T), which is null, when the name was never cached.
                    return _model.CacheDic.ContainsKey(uiName) ? Model.CacheDic[uiName].GetComponent<T>() : default(T);
                case UIOption.CloseFront:
                    GetFrontView(_model.ActiveViewList).SetActive(false);
                    break;
                case UIOption.CloseOther:
                    for (var i = 0; i < Model.ActiveViewList.Count; i++) {
                        _model.ActiveViewList[i].SetActive(false);
                    }
                    break;
                case UIOption.Destroy:
                    _model.RemoveView(uiName);
                    return default(T);
                default:
                    isToFront = true;
                    break;
            }
            if (!_model.PathDic.ContainsKey(uiName) || !_model.TypeDic.ContainsKey(uiName)) {
                Debug.LogError("请使用Register方法注册UI对象！" + uiName);
                return default(T);
            }
            string path = _model.PathDic[uiName];
            Type type = _model.TypeDic[uiName];
            if (_model.CacheDic.ContainsKey(uiName)) {
                if (_model.CacheDic[uiName] == null) {
                    _model.ActiveViewList.RemoveAll(v => v == null);
                    GameObject ui = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/" + path));
                    ui.name = Path.GetFileNameWithoutExtension(path);
                    if (trParent != null)
                        ui.transform.SetParent(trParent, false);
                    ui.transform.localPosition = Vector3.zero;
                    ui.transform.localScale = Vector3.one;
                    _model.CacheDic[uiName] = ui.AddComponent(type) as MonoBehaviour;
                }
                else {
                    _model.CacheDic[uiName].gameObject.SetActive(true);
                }
                if (!_model.ActiveViewList.Contains(Model.CacheDic[uiName])) _model.ActiveViewList.Add(Model.CacheDic[uiName]);
                if (isToFront) _model.CacheDic[uiName].transform.SetAsLastSibling();
            }
            else {
                GameObject ui = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/" + path));
                ui.name = Path.GetFileNameWithoutExtension(path);
                if (trParent != null)
                    ui.transform.SetParent(trParent, false);
                ui.transform.localPosition = Vector3.zero;
                ui.transform.localScale = Vector3.one;
                MonoBehaviour mono = ui.AddComponent(type) as MonoBehaviour;
                _model.CacheDic.Add(uiName, mono);
                _model.ActiveViewList.Add(mono);
                if (isToFront) mono.transform.SetAsLastSibling();
            }

            return _model.CacheDic[uiName].GetComponent<T>();
        }

        /// <summary>
        /// Generic form without a parent: it combines the root placement of the second overload
        /// with the GetComponent&lt;T&gt; lookup of the third.
        /// </summary>
        public T OpenWindow<T>(string uiName, UIOption option = UIOption.InFront) where T : MonoBehaviour {
            bool isToFront = false; //是否置顶
            switch (option) {
                case UIOption.CloseSelf:
                    if (_model.CacheDic.ContainsKey(uiName)) _model.CacheDic[uiName].SetActive(false);
                    return _model.CacheDic.ContainsKey(uiName) ? Model.CacheDic[uiName].GetComponent<T>() : default(T);
                case UIOption.CloseFront:
                    GetFrontView(_model.ActiveViewList).SetActive(false);
                    break;
                case UIOption.CloseOther:
                    for (var i = 0; i < Model.ActiveViewList.Count; i++) {
                        _model.ActiveViewList[i].SetActive(false);
                    }
                    break;
                case UIOption.Destroy:
                    _model.RemoveView(uiName);
                    return default(T);
                default:
                    isToFront = true;
                    break;
            }
            if (!_model.PathDic.ContainsKey(uiName) || !_model.TypeDic.ContainsKey(uiName)) {
                Debug.LogError("请使用Register方法注册UI对象！" + uiName);
                return default(T);
            }
            string path = _model.PathDic[uiName];
            Type type = _model.TypeDic[uiName];
            if (_model.CacheDic.ContainsKey(uiName)) {
                if (_model.CacheDic[uiName] == null) {
                    _model.ActiveViewList.RemoveAll(v => v == null);
                    GameObject ui = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/" + path));
                    ui.name = Path.GetFileNameWithoutExtension(path);
                    ui.transform.localPosition = Vector3.zero;
                    ui.transform.localScale = Vector3.one;
                    _model.CacheDic[uiName] = ui.AddComponent(type) as MonoBehaviour;
                }
                else {
                    _model.CacheDic[uiName].gameObject.SetActive(true);
                }
                if (!_model.ActiveViewList.Contains(Model.CacheDic[uiName])) _model.ActiveViewList.Add(Model.CacheDic[uiName]);
                if (isToFront) _model.CacheDic[uiName].transform.SetAsLastSibling();
            }
            else {
                GameObject ui = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/" + path));
                ui.name = Path.GetFileNameWithoutExtension(path);
                ui.transform.localPosition = Vector3.zero;
                ui.transform.localScale = Vector3.one;
                MonoBehaviour mono = ui.AddComponent(type) as MonoBehaviour;
                _model.CacheDic.Add(uiName, mono);
                _model.ActiveViewList.Add(mono);
                if (isToFront) mono.transform.SetAsLastSibling();
            }

            return _model.CacheDic[uiName].GetComponent<T>();
        }

        /// <summary>
        /// After sorting, the last entry is the view with the highest sibling index, the one in
        /// front.
        /// </summary>
        private MonoBehaviour GetFrontView(System.Collections.Generic.List<MonoBehaviour> viewList) {
            // BubbleSort reorders viewList itself, so ActiveViewList keeps the sorted order after
            // this call.
            return BubbleSort(viewList)[viewList.Count - 1];
        }

        /// <summary>
        /// Sorts in place into ascending GetSiblingIndex order by comparing each slot with every
        /// later one and swapping when the later view sits lower. For indices 4, 1, 3, the pass for
        /// slot 0 swaps once, giving 1, 4, 3, and the pass for slot 1 gives 1, 3, 4. The same list
        /// instance is returned.
        /// </summary>
        private System.Collections.Generic.List<MonoBehaviour> BubbleSort(System.Collections.Generic.List<MonoBehaviour> list) {
            MonoBehaviour temp;
            for (int i = 0; i < list.Count; i++) {
                for (int j = i + 1; j < list.Count; j++) {
                    if (list[j].transform.GetSiblingIndex() < list[i].transform.GetSiblingIndex()) {
                        temp = list[j];
                        list[j] = list[i];
                        list[i] = temp;
                    }
                }
            }

            return list;
        }
    }
}
