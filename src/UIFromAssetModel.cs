/*
 * Holds the state that UIFromAssetMgr works on: per-name type and prefab registrations, a per-name
 * cache of built window components, and a list of opened windows. IsRegister requires both
 * registrations. RemoveView tears down every record for a name and destroys its object. GetUiName
 * maps a window back to its name.
 */
using UnityEngine;
using System.Collections.Generic;


namespace MonoEngine
{
    public class UIFromAssetModel
    {
        //缓存数量
        private uint _maxCacheCout=3;
        /// <summary>
        /// Setting 0 or 1 stores 1, and larger values are stored as given, so setting 5 stores 5.
        /// </summary>
        public uint MaxCacheCout
        {
            get { return _maxCacheCout; }
            set 
            {
                //MinCache 1
                if (value <= 1)
                    _maxCacheCout = 1;
                else
                    _maxCacheCout = value; 
            }
        }

        //全局字典
        public Dictionary<string, System.Type> TypeDic = new Dictionary<string, System.Type>();
        public Dictionary<string, GameObject> AssetDic = new Dictionary<string, GameObject>();
        /// <summary>
        /// Entries may hold a destroyed Unity object, which compares equal to null. OpenWindow
        /// rebuilds those entries, and RemoveView skips destroying them.
        /// </summary>
        public Dictionary<string, MonoBehaviour> CacheDic = new Dictionary<string, MonoBehaviour>();

        //全局队列
        // 最近激活UI队列<append skip>,便于清除等操作
        public List<MonoBehaviour> ActiveViewList = new List<MonoBehaviour>();

        //判定资源是否已经全部注册
        public bool IsRegister(string uiName)
        {
            if (!TypeDic.ContainsKey(uiName))
                return false;
            else if (!AssetDic.ContainsKey(uiName))
                return false;
            else
                return true;
        }

       

        public void RemoveView(string name)
        {
            if (CacheDic.ContainsKey(name) == false)
            {
                Debug.LogWarning("UI 不存在！" + name);
                return;
            }

            // The view is taken out of the list while the cache entry still exists, since that
            // entry is how the view is found.
            if (ActiveViewList.Contains(CacheDic[name]))
                ActiveViewList.Remove(CacheDic[name]);
            
            // Dropping both registrations means IsRegister returns false for this name until
            // Register is called again.
            if (TypeDic.ContainsKey(name))
                TypeDic.Remove(name);

            if (AssetDic.ContainsKey(name))
            {
                AssetDic.Remove(name);
            }

            // A cache entry whose object was already destroyed elsewhere has nothing left to destroy.
            if (CacheDic[name] != null)
                UnityExtendFunc.DestroyGameObject(CacheDic[name].gameObject);
            CacheDic.Remove(name);
        }


        public string GetUiName(MonoBehaviour view)
        {
            foreach (var uiName in CacheDic)
            {
                // Matching on gameObject finds the name for any component on the window's object,
                // not only the cached one. Destroyed entries are skipped by the null check.
                if (uiName.Value != null && view.gameObject == uiName.Value.gameObject)
                    return uiName.Key;
            }
            // A view with no match gives an empty string, not null.
            return string.Empty;
        }
    }
}
