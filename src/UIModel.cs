/*
 * Holds the UI registration maps, a cache of created views and the list of open views. A
 * TimerManager callback trims the cache by destroying cached views that are not open once the
 * cache holds more than MaxCacheCout entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MonoEngine.Timers;

namespace MonoEngine {
    public class UIModel {
        public Dictionary<string, string> PathDic = new Dictionary<string, string>();
        public Dictionary<string, Type> TypeDic = new Dictionary<string, Type>();

        public Dictionary<string, MonoBehaviour> CacheDic = new Dictionary<string, MonoBehaviour>();
        //缓存池（自动释放）

        public List<MonoBehaviour> ActiveViewList = new List<MonoBehaviour>();
        //已打开的（激活状态，非最小化）

        public uint MaxCacheCout {
            get { return _maxCacheCout; }
            set {
                // Values 0 and 1 both store 1, so at least one cached view is allowed before
                // trimming starts.
                if (value <= 1) {
                    _maxCacheCout = 1;
                }
                else {
                    _maxCacheCout = value;
                }
            }
        }

        private uint _maxCacheCout = 3;

        public UIModel() {
            TimerManager.AddTimer(1000, 1000*5, () => {
                if(CacheDic.Count <= MaxCacheCout)return;
                // Once over the limit, every cached view missing from ActiveViewList is removed,
                // not just the surplus: with a limit of 3, five cached and two open, three go and
                // two remain. A copy is iterated because removing entries from the dictionary
                // being enumerated throws.
                foreach (var item in new List<KeyValuePair<string, MonoBehaviour>>(CacheDic)) {
                    if (!ActiveViewList.Contains(item.Value)) {
                        if (item.Value != null) item.Value.gameObject.DestroyGameObject();
                        CacheDic.Remove(item.Key);
                    }
                }
            });
        
        }


        /// <summary>
        /// Unregisters the name as well as destroying its instance; a name that was never cached
        /// only logs a warning and leaves any registration untouched.
        /// </summary>
        public void RemoveView(string name) {
            if (!CacheDic.ContainsKey(name)){
                Debug.LogWarning("UI 不存在！" + name);
                return;
            }
            if (ActiveViewList.Contains(CacheDic[name]))
                ActiveViewList.Remove(CacheDic[name]);
            if (TypeDic.ContainsKey(name))
                TypeDic.Remove(name);
            if (PathDic.ContainsKey(name))
                PathDic.Remove(name);
            PathDic.Remove(name);
            if (CacheDic[name] != null) CacheDic[name].gameObject.DestroyGameObject();
            CacheDic.Remove(name);
        }

        /// <summary>
        /// Matches by GameObject with a linear scan that skips destroyed entries, and returns the
        /// empty string when no cached view shares view's GameObject.
        /// </summary>
        public string GetUiName(MonoBehaviour view) {
            foreach (var item in CacheDic) {
                if (item.Value != null && view.gameObject == item.Value.gameObject) return item.Key;
            }
            return string.Empty;
        }
    }
}
