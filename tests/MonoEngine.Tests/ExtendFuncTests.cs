/*
 * Drives the Unity extension helpers on a 1280 by 720 screen, with a fresh root object for each
 * test. It covers transform setters, hierarchy walks and searches, timed show, hide and destroy
 * helpers, and position checks against a camera. It also covers DOTween camera moves and small
 * collider, vector and string utilities. Timed helpers are checked with Host.Run just before and
 * just after each deadline.
 */
using System.Collections.Generic;
using DG.Tweening;
using MonoEngine;
using UnityEngine;
using Xunit;

namespace MonoEngine.Tests
{
    public class ExtendFuncTests
    {
        public class Marker : MonoBehaviour { }

        readonly GameObject root;

        public ExtendFuncTests()
        {
            Host.Clear();
            Host.SetScreen(1280, 720);
            root = new GameObject("root");
        }

        /// <summary>
        /// The camera is tagged MainCamera and sits 10 units back on z, for helpers that look up
        /// the main camera; the screen test destroys it to show what happens without one.
        /// </summary>
        static Camera MainCamera()
        {
            GameObject go = new GameObject("main", typeof(Camera));
            go.tag = "MainCamera";
            go.transform.position = new Vector3(0, 0, -10);
            return go.GetComponent<Camera>();
        }

        [Fact]
        public void TransformSettersPlaceAndSize()
        {
            root.transform.localScale = Vector3.one * 2;
            root.transform.localPosition = new Vector3(10, 0, 0);
            GameObject go = new GameObject("go");
            go.SetTransform(root.transform, true, new Vector3(1, 2, 3), Vector3.one * 3);
            Assert.Same(root.transform, go.transform.parent);
            Assert.Equal(new Vector3(1, 2, 3), go.transform.localPosition);
            Assert.Equal(Vector3.one * 3, go.transform.localScale);
            // With false, (12, 0, 0) is applied as a world position: root sits at x 10 with scale
            // 2, so world 12 becomes local (12 - 10) / 2 = 1.
            go.SetTransform(root.transform, false, new Vector3(12, 0, 0));
            Assert.Equal(new Vector3(1, 0, 0), go.transform.localPosition);
            go.SetSize(4);
            Assert.Equal(Vector3.one * 4, go.transform.localScale);
            go.SetSize(new Vector3(1, 2, 3));
            Assert.Equal(new Vector3(1, 2, 3), go.transform.localScale);
            // Passing null unparents, and the defaults reset local position to zero and scale to
            // one.
            go.SetTransform(null);
            Assert.Null(go.transform.parent);
            Assert.Equal(Vector3.zero, go.transform.localPosition);
            Assert.Equal(Vector3.one, go.transform.localScale);
        }

        [Fact]
        public void HierarchyWalkSearchAndLayer()
        {
            // Tree: root holds a, with a1 and then deep below it, and b, with an inactive child
            // named hidden.
            GameObject a = Scene.Child(root.transform, "a"), b = Scene.Child(root.transform, "b"), deep = Scene.Child(Scene.Child(a.transform, "a1").transform, "deep");
            Scene.Child(b.transform, "hidden").SetActive(false);
            List<string> seen = new List<string>();
            // The depth argument counts down from 2 per level and children are visited last first.
            // So b comes before a, the inactive hidden is still visited, and deep below a1 (depth
            // 0) is not.
            root.transform.TraverseHierarchy((t, depth) => seen.Add(t.gameObject.name + depth), 2);
            Assert.Equal(new[] { "root2", "b1", "hidden0", "a1", "a10" }, seen);
            // Without a limit the walk returns the first non-null result; b's branch comes first,
            // making hidden the first leaf.
            Assert.Equal("hidden", root.transform.TraverseHierarchy((t, depth) => t.childCount == 0 ? t.gameObject.name : null));

            Assert.Same(b.transform, root.transform.SearchChild("b"));
            Assert.Same(deep.transform, root.transform.SearchChild("a/a1/deep"));
            // A bare name is found at any depth and a slash path walks level by level; a depth
            // limit of 1 misses deep, and an empty name finds nothing.
            Assert.Same(deep.transform, root.transform.SearchChild("deep"));
            Assert.Null(root.transform.SearchChild("deep", 1));
            Assert.Null(root.transform.SearchChild(""));

            // UI is layer 5; the inactive hidden keeps layer 0, so inactive objects are passed
            // over.
            root.SetGameObjectLayer("UI");
            Assert.Equal(5, deep.layer);
            Assert.Equal(0, b.transform.Find("hidden").gameObject.layer);
        }

        [Fact]
        public void ActiveHelpersShowHideAndPickByName()
        {
            Marker marker = Scene.Child(root.transform, "m").AddComponent<Marker>();
            Scene.Child(root.transform, "x");
            marker.SetActive(false);
            Assert.False(marker.gameObject.activeSelf);
            ((Transform)null).SetActive(true);
            ((MonoBehaviour)null).SetActive(true);
            Assert.Same(root.transform, marker.GetParent());

            // SetActiveTrue(1) shows the object and hides it one second later. Calling it again at
            // 0.5 s restarts the timer, so it is still shown at 1.1 s and hidden 1.1 s after the
            // second call.
            marker.SetActiveTrue(1);
            Assert.True(marker.gameObject.activeSelf);
            Host.Run(0.5f);
            marker.transform.SetActiveTrue(1);
            Host.Run(0.6f);
            Assert.True(marker.gameObject.activeSelf);
            Host.Run(0.5f);
            Assert.False(marker.gameObject.activeSelf);
            marker.SetActiveTrue(1);
            root.transform.Find("x").SetActiveTrue(1);
            Host.Run(1.05f);
            Assert.False(marker.gameObject.activeSelf);

            // Only children whose names are listed stay active; the unknown name none is ignored.
            root.transform.SetActiveOnlyName("x", "none");
            Assert.Equal(new[] { false, true }, new[] { marker.gameObject.activeSelf, root.transform.Find("x").gameObject.activeSelf });
            root.SetActiveOnlyName("m");
            Assert.Equal(new[] { true, false }, new[] { marker.gameObject.activeSelf, root.transform.Find("x").gameObject.activeSelf });
        }

        [Fact]
        public void DestroyHelpersNowLaterAndAllChildren()
        {
            GameObject now = Scene.Child(root.transform, "now"), later = Scene.Child(root.transform, "later"), kid = Scene.Child(later.transform, "kid");
            // Unity's overloaded == makes a destroyed object compare equal to null, which is how
            // destruction is checked here.
            now.DestroyGameObject();
            Assert.True(now == null);
            // With a delay of 1 s it is still alive at 0.9 s and gone by 1.1 s, together with its
            // child.
            later.DestroyGameObject(1);
            Host.Run(0.9f);
            Assert.False(later == null);
            Host.Run(0.2f);
            Assert.True(later == null && kid == null);

            GameObject a = Scene.Child(root.transform, "a");
            Scene.Child(a.transform, "a1");
            // Every child of root goes, nested ones included, but root itself stays.
            root.DestroyAllChild();
            Assert.True(a == null);
            Assert.Equal(0, root.transform.childCount);
            Assert.False(root == null);
        }

        [Fact]
        public void OrientViewAndScreenAgainstACamera()
        {
            Camera cam = MainCamera();
            GameObject go = new GameObject("go");
            // The camera is at the origin in x and y: an object straight ahead is Middle, one at x
            // -20 is Left and one at (20, 20) is RightUp.
            Assert.Equal(UnityExtendFunc.ObjectOrientType.Middle, go.GetObjectOrientWithCamera(cam));
            go.transform.position = new Vector3(-20, 0, 0);
            Assert.Equal(UnityExtendFunc.ObjectOrientType.Left, go.GetObjectOrientWithCamera(cam));
            go.transform.position = new Vector3(20, 20, 0);
            Assert.Equal(UnityExtendFunc.ObjectOrientType.RightUp, go.GetObjectOrientWithCamera(cam));

            cam.orthographicSize = 360;
            UnityExtendFunc.OutType type = UnityExtendFunc.OutType.Null;
            go.transform.position = new Vector3(-100, 0, 0);
            // In a 100 by 100 view, (20, 40) is inside and resets type to Null, while x -100 and x
            // 60 are outside, reported as Left and Right.
            Assert.False(go.IsInSpecifiedView(cam, 100, 100, ref type));
            Assert.Equal(UnityExtendFunc.OutType.Left, type);
            go.transform.position = new Vector3(20, 40, 0);
            Assert.True(go.IsInSpecifiedView(cam, 100, 100, ref type));
            Assert.Equal(UnityExtendFunc.OutType.Null, type);
            go.transform.position = new Vector3(60, 0, 0);
            Assert.False(go.IsInSpecifiedView(cam, 100, 100, ref type));
            Assert.Equal(UnityExtendFunc.OutType.Right, type);

            // An object at the origin is on screen and BeyondScreen leaves it; at x 700 it counts
            // as beyond, and BeyondScreen destroys it.
            GameObject inside = new GameObject("inside");
            Assert.False(inside.IsBeyondScreen());
            inside.BeyondScreen();
            Assert.False(inside == null);
            go.transform.position = new Vector3(700, 0, 0);
            Assert.True(go.IsBeyondScreen());
            go.BeyondScreen();
            Assert.True(go == null);

            // With the main camera gone, even the object at the origin counts as beyond the
            // screen.
            Object.Destroy(cam.gameObject);
            Assert.True(inside.IsBeyondScreen());
        }

        [Fact]
        public void CameraTweensMoveToTheObjectAndTheRole()
        {
            Camera cam = MainCamera();
            cam.transform.position = new Vector3(0, 4, 0);
            cam.transform.eulerAngles = new Vector3(30, 0, 0);
            GameObject target = new GameObject("target");
            target.transform.eulerAngles = new Vector3(0, 90, 0);
            bool done = false;
            // With linear ease the camera ends at x 0, y 4, z -10 with zero rotation, despite the
            // target's 90 degree yaw. z is near -5 after about a second, and the callback fires
            // only after about two.
            cam.MoveToObjCenter(target, 10, 5, Ease.Linear, () => done = true);
            Host.Run(1.05f);
            Assert.Equal(Vector3.zero, cam.transform.eulerAngles);
            Assert.Equal(-5, cam.transform.position.z, 0);
            Assert.False(done);
            Host.Run(1);
            Assert.True(done);
            Assert.Equal(0, cam.transform.position.x, 4);
            Assert.Equal(new[] { 4f, -10f }, new[] { cam.transform.position.y, cam.transform.position.z });

            GameObject role = new GameObject("role");
            role.transform.position = new Vector3(3, 2, 0);
            // The camera moves to the role's x and y within 0.5 s and keeps its z of -10.
            cam.MoveRoleToCenter(role, 0.5f);
            Host.Run(0.55f);
            Assert.Equal(new Vector3(3, 2, -10), cam.transform.position);
        }

        [Fact]
        public void VectorAndStringHelpers()
        {
            Collider a = new GameObject("a").AddComponent<Collider>(), b = new GameObject("b").AddComponent<Collider>();
            // a spans -1 to 1. b, centred at 1.5 with size 1, spans 1 to 2 on x and touches a at x
            // 1, which counts as intersecting; centred at 3 it spans 2.5 to 3.5 and does not.
            a.bounds = new Bounds(Vector3.zero, Vector3.one * 2);
            b.bounds = new Bounds(new Vector3(1.5f, 0, 0), Vector3.one);
            Assert.True(UnityExtendFunc.ColliderIntersects(a, b));
            b.bounds = new Bounds(new Vector3(3, 0, 0), Vector3.one);
            Assert.False(UnityExtendFunc.ColliderIntersects(a, b));
            // Projecting (1, 1, 0) onto (0, 2, 0) keeps only the y part, giving (0, 1, 0).
            Assert.Equal(new Vector3(0, 1, 0), new Vector3(1, 1, 0).MyProject(new Vector3(0, 2, 0)));

            Assert.True("-1.5".IsNumeric());
            Assert.False("1a".IsNumeric());
            // The text 0.0 does not count, so the check is not numeric equality.
            Assert.True("0".IsEqualZero());
            Assert.False("0.0".IsEqualZero());
            // GetNumberInt joins the digits (a1b2 gives 12), keeps a minus sign, and gives 0 for
            // 1.5.
            Assert.Equal(12, "a1b2".GetNumberInt());
            Assert.Equal(-5, "a-5".GetNumberInt());
            Assert.Equal(0, "1.5".GetNumberInt());
            // The zero tolerance lies between 0.0000005 and 0.00001.
            Assert.True(0.0000005f.FloatIszero());
            Assert.False(0.00001f.FloatIszero());
        }
    }
}
