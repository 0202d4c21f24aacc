/*
 * Checks ConfigBase, which loads and edits XML items, against real files. Each test gets a fresh
 * temp folder, set as the persistent data path and seeded with save.xml (Ids 1 to 3, Names a, b,
 * b). Save gathers every item's Name when the base hands over loaded items. Saved rereads the file
 * from disk, so the edit tests check what was written rather than memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using MonoEngine;
using UnityEngine;
using Xunit;

namespace MonoEngine.Tests
{
    public class ConfigBaseTests : IDisposable
    {
        /// <summary>
        /// Names is filled by the time the synchronous constructor returns, so the base calls
        /// GetConfig while loading.
        /// </summary>
        class Save : ConfigBase
        {
            public List<string> Names = new List<string>();
            public Save(string xmlName, bool readStream = false) : base(xmlName, readStream) { }
            public Save(string folderPath, string xmlName) : base(folderPath, xmlName) { }

            protected override void GetConfig()
            {
                // Cleared first so a repeated GetConfig does not add the same names twice.
                Names.Clear();
                foreach (XmlNode item in ItemLists) Names.Add(item.Attributes["Name"].Value);
            }
        }

        public class Loader : MonoBehaviour { }

        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own GUID-named folder, and
        /// Dispose deletes it with its cfg subfolder afterwards.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "config-" + Guid.NewGuid());

        public ConfigBaseTests()
        {
            Host.Clear();
            Directory.CreateDirectory(Path.Combine(dir, "cfg"));
            Host.SetPersistentDataPath(dir);
            // The two items named b let the removal test show that removing by attribute drops
            // only the first match.
            File.WriteAllText(Path.Combine(dir, "save.xml"), "<root><item Id=\"1\" Name=\"a\"/><item Id=\"2\" Name=\"b\"/><item Id=\"3\" Name=\"b\"/></root>");
        }

        public void Dispose() { Directory.Delete(dir, true); }

        string[] Saved(string attribute)
        {
            return XDocument.Load(Path.Combine(dir, "save.xml")).Root.Elements("item").Select(e => (string)e.Attribute(attribute)).ToArray();
        }

        [Fact]
        public void SubclassReadsItsItemsAndAddNodeSaves()
        {
            Save save = new Save("save");
            Assert.Equal(new[] { "a", "b", "b" }, save.Names);
            save.AddNode(new Dictionary<string, string> { { "Id", "4" }, { "Name", "d" } });
            Assert.Equal(new[] { "a", "b", "b", "d" }, Saved("Name"));
        }

        [Fact]
        public void LoadsFromAFolderAndLogsMissingOrBrokenFiles()
        {
            File.WriteAllText(Path.Combine(dir, "cfg", "save.xml"), "<root><item Id=\"1\" Name=\"cfg\"/></root>");
            // The folder overload reads cfg/save.xml rather than the root save.xml, which is why
            // the only name is cfg.
            Assert.Equal(new[] { "cfg" }, new Save("cfg", "save").Names);

            Save missing = null;
            // The object is assigned inside the lambda so it outlives the console capture; a
            // missing file logs an error and leaves Names empty.
            Assert.Contains("Error:", ConsoleLog.Of(() => missing = new Save("none")));
            Assert.Empty(missing.Names);
            File.WriteAllText(Path.Combine(dir, "broken.xml"), "<root><item");
            Assert.Contains("Error:", ConsoleLog.Of(() => missing = new Save("broken")));
            Assert.Empty(missing.Names);
            Assert.Contains("文件不存在", ConsoleLog.Of(() => missing = new Save("cfg", "none")));
        }

        [Fact]
        public void ReadStreamLoadsOnlyThroughTheCoroutine()
        {
            // With readStream true the constructor loads nothing; the coroutine needs a
            // MonoBehaviour to run on and finishes within one Host.Frame.
            Save save = new Save("save", true);
            Assert.Empty(save.Names);
            Loader loader = new GameObject("loader").AddComponent<Loader>();
            loader.StartCoroutine(save.LoadXmlFromStream());
            Host.Frame();
            Assert.Equal(new[] { "a", "b", "b" }, save.Names);

            Save missing = new Save("none", true);
            Assert.Contains("下载错误", ConsoleLog.Of(() => { loader.StartCoroutine(missing.LoadXmlFromStream()); Host.Frame(); }));
            Assert.Empty(missing.Names);
        }

        [Fact]
        public void RemoveAndChangeEditTheFileAndResRankRenumbers()
        {
            Save save = new Save("save");
            // Only the first item named b (Id 2) goes, leaving Ids 1 and 3.
            save.RemoveNode("Name", "b");
            Assert.Equal(new[] { "1", "3" }, Saved("Id"));
            save.RemoveNode(1);
            Assert.Equal(new[] { "3" }, Saved("Id"));

            save = new Save("save");
            // Only Id 3 is left, so 3 here matches the Id rather than a position.
            save.ChangeXml(3, "Name", "c");
            Assert.Equal(new[] { "c" }, Saved("Name"));
            save.ChangeXml("Id", "3", "Name", "d");
            Assert.Equal(new[] { "d" }, Saved("Name"));
            save.ChangeXml("Name", "e");
            Assert.Equal(new[] { "e" }, Saved("Name"));

            // Ids out of order: ResRank turns 2, 1 into 1, 2 while the Names stay x, y, so items
            // keep their order and are only renumbered.
            File.WriteAllText(Path.Combine(dir, "save.xml"), "<root><item Id=\"2\" Name=\"x\"/><item Id=\"1\" Name=\"y\"/></root>");
            save = new Save("save");
            save.ResRank();
            Assert.Equal(new[] { "1", "2" }, Saved("Id"));
            Assert.Equal(new[] { "x", "y" }, Saved("Name"));
        }
    }
}
