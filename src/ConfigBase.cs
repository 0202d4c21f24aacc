/*
 * Loads an XML config file of `item` elements under a `root` element, hands the parsed nodes to a
 * subclass through GetConfig, and edits and saves those items back to the same file. The
 * constructors build the path from ConfigPath, and unless readStream is set they load the file at
 * once. With readStream set, the caller must run LoadXmlFromStream as a coroutine before ItemLists
 * holds anything. Every edit method works on the shared XmlDocument Doc and the ItemLists cached
 * from it, and each one writes Doc back to _filePath with Doc.Save.
 */
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MonoEngine 
{
    public abstract class ConfigBase
    {
        protected readonly string _filePath;

        /// <summary>
        /// The constructors read this property, so an override runs before the subclass constructor
        /// body and cannot rely on fields set there.
        /// </summary>
        protected virtual string ConfigPath
        {
            get { return Application.persistentDataPath + "/"; }
            set { }
        }

        /// <summary>
        /// Set by each load and again by ResRank. AddNode does not reassign it.
        /// </summary>
        protected XmlNodeList ItemLists { get; private set; }

        protected XmlDocument Doc = new XmlDocument();

        protected abstract void GetConfig();

        protected ConfigBase(string xmlName, bool readStream = false)
        {
            // For xmlName "Shop" the path is persistentDataPath + "/Shop.xml".
            _filePath = ConfigPath + xmlName + ".xml";
            if(System.IO.File.Exists(_filePath))
            {
                Debug.LogWarning("文件存在！");
            }
            // Returns before loading, so Doc stays empty and ItemLists stays null until
            // LoadXmlFromStream finishes.
            if (readStream)
                return;
            if (!LoadXml()) Debug.LogError(this + " LoadXmlConfig fail,Path:" + _filePath);
        }

        protected ConfigBase(string folderPath, string xmlName, bool readStream = false)
        {
            // For folderPath "Cfg" and xmlName "Shop" the path is persistentDataPath +
            // "/Cfg/Shop.xml".
            _filePath = ConfigPath + folderPath + "/" + xmlName + ".xml";
            if(! System.IO.File.Exists(_filePath))
            {
                Debug.LogError("文件不存在！");
            }
            if (readStream)
                return;
            if (!LoadXml()) Debug.LogWarning(this + " LoadXmlConfig fail,Path:" + _filePath);
        }

        bool LoadXml()
        {
            try
            {
                // With no resolver, loading does not fetch external resources such as DTDs or
                // external entities.
                Doc.XmlResolver = null;
                Doc.Load(_filePath);
                // Selects only `item` children of a document element named `root`. Under any other
                // root name the list is empty.
                ItemLists = Doc.SelectNodes("root/item");
                // GetConfig runs inside the try, so an exception from the subclass's parsing is
                // logged too and makes LoadXml return false.
                GetConfig();
            }
            catch (System.Exception ex)
            {
                Debug.LogError(ex.Message);
                return false;
            }
            return true;
        }

        public IEnumerator LoadXmlFromStream()
        {
            
            WWW www = new WWW(_filePath);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                try
                {
                    // Parses the downloaded bytes the same way LoadXml parses the file.
                    var stream = new System.IO.MemoryStream(www.bytes);
                    Doc.XmlResolver = null;
                    Doc.Load(stream);
                    ItemLists = Doc.SelectNodes("root/item");
                    GetConfig();
                }
                catch(System.Exception e)
                {
                    Debug.LogError(e.Message);
                }
            }
            else
            {
                Debug.LogError("下载错误:" + www.error);
            }
        }

        /// <summary>
        /// Appends one `item` whose attributes are the dictionary's key/value pairs and saves at
        /// once. The new item is not in ItemLists until ItemLists is selected again.
        /// </summary>
        public virtual void AddNode(Dictionary<string, string> attributesDic)
        {
            XmlNode rootNode = Doc.SelectSingleNode("root");
            if (null == rootNode)
            {
                Debug.Log("错误,根节点不为root");
                return;
            }

            XmlElement element = Doc.CreateElement("item");
            rootNode.AppendChild(element);
            foreach (var item in attributesDic)
            {
                element.SetAttribute(item.Key, item.Value);
            }
            Doc.Save(_filePath);
        }

        /// <summary>
        /// Removes only the first item whose attribute matches the value exactly. Items without
        /// that attribute are skipped, and the file is saved even when nothing matched.
        /// </summary>
        public virtual void RemoveNode(string elementName, string elementValue)
        {
            XmlNode rootNode = Doc.SelectSingleNode("root");
            if (null == rootNode)
            {
                Debug.Log("错误,根节点不为root");
                return;
            }
            for (var i = 0; i < ItemLists.Count; i++)
            {
                var item = ItemLists[i];
                if (null == item.Attributes)
                {
                    continue;
                }
                if (item.Attributes[elementName] == null || item.Attributes[elementName].Value == null)
                {
                    continue;
                }

                if (item.Attributes[elementName].Value.Equals(elementValue))
                {
                    rootNode.RemoveChild(item);
                    break;
                }
            }
            Doc.Save(_filePath);
        }

        /// <summary>
        /// uint.Parse runs on the Id attribute of each item it checks before a match, so those
        /// items need a numeric Id.
        /// </summary>
        public void RemoveNode(uint id)
        {
            XmlNode rootNode = Doc.SelectSingleNode("root");
            if (null == rootNode)
            {
                Debug.Log("错误,根节点不为root");
                return;
            }
            for(var i = 0;i < ItemLists.Count; i++)
            {
                var item = ItemLists[i];
                if (null == item.Attributes)
                {
                    continue;
                }
                if (uint.Parse(item.Attributes["Id"].Value).Equals(id))
                {
                    rootNode.RemoveChild(item);
                    break;
                }
            }
            Doc.Save(_filePath);
        }

        /// <summary>
        /// Sets the attribute on the first item with the given Id. That attribute must already
        /// exist on the item.
        /// </summary>
        public void ChangeXml(uint id,string valueName, string value)
        {
            for (var i = 0; i < ItemLists.Count; i++)
            {
                var item = ItemLists[i];
                if (null == item.Attributes)
                {
                    continue;
                }
                if (uint.Parse(item.Attributes["Id"].Value).Equals(id))
                {
                    item.Attributes[valueName].InnerText = value;
                    break;
                }
            }
            Doc.Save(_filePath);
        }
        /// <summary>
        /// Writes the value into that attribute on every item, so each item must already have it.
        /// </summary>
        public void ChangeXml(string valueName, string value)
        {
            for (var i = 0; i < ItemLists.Count; i++)
            {
                var item = ItemLists[i];
                if (null == item.Attributes)
                {
                    continue;
                }
                item.Attributes[valueName].InnerText = value;
            }
            Doc.Save(_filePath);
        }

        /// <summary>
        /// Every item whose oldKey attribute equals OldValue gets newKey set. Both attributes must
        /// exist on each item.
        /// </summary>
        public void ChangeXml(string oldKey,string OldValue ,string newKey ,string newVlaue)
        {
            for(int i = 0; i < ItemLists.Count; i++)
            {
                var item = ItemLists[i];
                if (null == item.Attributes)
                {
                    continue;
                }
                if (item.Attributes[oldKey].Value == OldValue)
                    item.Attributes[newKey].InnerText = newVlaue;
            }
            Doc.Save(_filePath);
        }

        /// <summary>
        /// Renumbers the items' Ids 1, 2, 3… in document order. For example, Ids 3, 7, 9 become 1,
        /// 2, 3. An item without an Id still uses up its number.
        /// </summary>
        public void ResRank()
        {
            ItemLists = Doc.SelectNodes("root/item");
            if (null == ItemLists)
                return;
            for (int i = 0; i < ItemLists.Count; i++)
            {
                var node = ItemLists[i];
                uint Id = (uint)(i + 1);

                if (null == node.Attributes)
                {
                    continue;
                }
                if(null != node.Attributes["Id"])
                {
                    // Each item gets its own new Id; the file is saved once at the end.
                    node.Attributes["Id"].InnerText = Id.ToString();
                }
            }
            Doc.Save(_filePath);
        }
    }
}
