/*
 * Static extension helpers for Unity objects: reparenting and scaling, depth-first walks and name
 * searches in Transform trees, activation and destruction (including a timed auto-hide and a
 * delayed destroy through vp_Timer), where an object sits relative to a camera's view, camera
 * moves with DOTween tweens, parsing numeric text, and a tolerance test for zero floats. The one
 * piece of shared state is the dictionary of timer handles, keyed by GameObject, that the
 * SetActiveTrue overloads share. All other methods are stateless and work only on their arguments.
 */
using EasyToucher;
using MonoEngine.Timers;
using UnityEngine;

namespace MonoEngine
{
    /// <summary>
    /// Every method is an extension method, except ColliderIntersects, which is called as a plain
    /// static method.
    /// </summary>
    public static class UnityExtendFunc
    {
        /// <summary>
        /// One handle for each object that SetActiveTrue shows, so calling it again on the same
        /// object cancels that object's pending hide only.
        /// </summary>
        static System.Collections.Generic.Dictionary<GameObject, vp_Timer.Handle> timerActive = new System.Collections.Generic.Dictionary<GameObject, vp_Timer.Handle>();
        #region 二维变换

        /// <summary>
        /// The parent is set first, so the local position is measured from the new parent.
        /// </summary>
        public static void SetTransform(this GameObject go, Transform parent, bool isLocad, Vector3 positon, Vector3 Scale)
        {
            go.transform.parent = parent;
            go.transform.localScale = Scale;
            if (isLocad)
                go.transform.localPosition = positon;
            else
                go.transform.position = positon;
        }
        public static void SetTransform(this GameObject go, Transform parent, bool isLocad, Vector3 positon)
        {
            go.transform.parent = parent;
            if (isLocad)
                go.transform.localPosition = positon;
            else
                go.transform.position = positon;
        }
        public static void SetSize(this GameObject go, Vector3 size)
        {
            go.transform.localScale = size;
        }

        public static void SetSize(this GameObject go, float size)
        {
            go.transform.localScale = Vector3.one * size;
        }

        /// <summary>
        /// Puts the object on the parent's origin at unit local scale.
        /// </summary>
        public static void SetTransform(this GameObject go, Transform parent)
        {
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
        }
        #endregion

        #region 变换树

        /// <summary>
        /// 深度遍历Transform树
        /// </summary>
        /// <param name="root">树的根节点Transform</param>
        /// <param name="operate">遍历到每个节点对节点使用的方法</param>
        /// <param name="depthLimit">Transform树的深度，若小于0默认遍历到树底</param>
        public static void TraverseHierarchy(this Transform root, System.Action<Transform, int> operate, int depthLimit = -1)
        {
            // Pre-order walk: each node is visited before its children, and children go from the
            // last index to the first. A null operate skips the whole walk.
            if (null != operate)
            {
                operate(root, depthLimit);
                if (0 == depthLimit)
                    return;
                // The depth passed to operate is the depth still left. Example: with depthLimit 1,
                // the root gets 1 and its children get 0, where the walk stops. A negative limit
                // never reaches 0, so the whole tree is walked.
                for (int i = root.childCount - 1; i >= 0; --i)
                    TraverseHierarchy(root.GetChild(i), operate, depthLimit - 1);
            }
        }
        /// <summary>
        /// 查找子对象
        /// </summary>
        /// <param name="childName">查找的子对象名</param>
        /// <param name="recursivelyDepth">递归查找深度，为-1时不限制层级</param>
        /// <returns>目标子对象，未找到则返回null</returns>
        public static Transform SearchChild(this Transform obj, string childName,int recursivelyDepth = -1 )
        {
            // A null or empty name returns null before any search.
            if (string.IsNullOrEmpty(childName))
            {
                return null;
            }
            return doSearchChild(obj, childName, recursivelyDepth);
        }
        private static Transform doSearchChild(Transform obj, string childName, int recursivelyDepth)
        {
            // Find checks direct children by name, or a slash-separated path, before the search
            // goes any deeper.
            Transform child = obj.Find(childName);
            if (null != child)
            {
                return child;
            }
            // Depth 0 stops the search, and -1 is never decremented, so it has no limit. Example:
            // with depth 1, the children of obj are checked and then the children of each child,
            // and the search stops there.
            if (recursivelyDepth != 0)
            {
                if (recursivelyDepth > 0)
                    recursivelyDepth--;
                foreach (Transform t in obj.transform)
                {
                    child = doSearchChild(t, childName, recursivelyDepth);
                    if (child != null)
                        return child;
                }
            }
            return null;
        }
        /// <summary>
        /// Includes the root, but GetComponentsInChildren skips inactive children by default, so
        /// those keep their layer.
        /// </summary>
        public static void SetGameObjectLayer(this GameObject go, string _layerName)
        {
            Transform[] ts = go.GetComponentsInChildren<Transform>();
            for (int i = 0; i < ts.Length; i++)
            {
                ts[i].gameObject.layer = LayerMask.NameToLayer(_layerName);
            }
        }

        /// <summary>
        /// Same order as the Action version, but it stops at the first node whose callback returns
        /// non-null and returns that value.
        /// </summary>
        public static object TraverseHierarchy(this Transform root, System.Func<Transform, int, object> operate, int depthLimit = -1)
        {
            if (null != operate)
            {
                object ret = operate(root, depthLimit);
                // A non-null result from a node ends the search before its children are visited.
                if (null != ret || 0 == depthLimit)
                    return ret;
                for (int i = root.childCount - 1; i >= 0; --i)
                {
                    ret = TraverseHierarchy(root.GetChild(i), operate, depthLimit - 1);
                    if (null != ret)
                        return ret;
                }
            }
            return null;
        }
        #endregion

        #region GameObject
        public static void SetActive( this Transform tr ,bool isActive)
        {
            // Unity's null check also covers destroyed objects, so these calls quietly skip them.
            if (tr == null)
                return;
            tr.gameObject.SetActive(isActive);
        }
        public static void SetActive(this MonoBehaviour tr, bool isActive)
        {
            if (tr == null)
                return;
            tr.gameObject.SetActive(isActive);
        }
        /// <summary>
        /// Shows the object now and hides it after delayFalseTimer seconds; calling it again
        /// restarts the countdown. Example: call with 2 at t=0, then with 3 at t=1, and the object
        /// hides at t=4, not at t=2.
        /// </summary>
        public static void SetActiveTrue(this MonoBehaviour tr,float delayFalseTimer)
        {
            if (tr == null)
                return;
            // Handles are keyed by GameObject, so the MonoBehaviour and Transform overloads cancel
            // each other's pending hides for the same object.
            if (!timerActive.ContainsKey(tr.gameObject)) timerActive.Add(tr.gameObject, new vp_Timer.Handle());
            timerActive[tr.gameObject].Cancel();
            tr.gameObject.SetActive(true);
            // The stored handle is reused so the next call's Cancel can stop this timer.
            vp_Timer.In(delayFalseTimer , () => { tr.gameObject.SetActive(false); },timerActive[tr.gameObject]);
        }
        public static void SetActiveTrue(this Transform tr, float delayFalseTimer)
        {
            if (tr == null)
                return;
            if (!timerActive.ContainsKey(tr.gameObject)) timerActive.Add(tr.gameObject, new vp_Timer.Handle());
            timerActive[tr.gameObject].Cancel();
            tr.gameObject.SetActive(true);
            vp_Timer.In(delayFalseTimer, () => { tr.gameObject.SetActive(false); }, timerActive[tr.gameObject]);
        }
        public static Transform GetParent(this MonoBehaviour tr)
        {
           return tr.transform.parent;
        }

        /// <summary>
        /// Hides every direct child, then shows only the named ones; names that are not found are
        /// skipped because SetActive ignores null.
        /// </summary>
        public static void SetActiveOnlyName(this Transform tr ,params string[] childName)
        {
            for (int i = 0; i < tr.childCount; i++)
            {
                tr.GetChild(i).gameObject.SetActive(false);
            }

            for (int i = 0; i < childName.Length; i++)
            {
                // Find accepts paths, so a deeper descendant can be shown while its parent stays
                // hidden.
                SetActive(tr.Find(childName[i]),true);
            }
        }
        public static void SetActiveOnlyName(this GameObject go, params string[] childName)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                go.transform.GetChild(i).gameObject.SetActive(false);
            }

            for (int i = 0; i < childName.Length; i++)
            {
                SetActive(go.transform.Find(childName[i]), true);
            }
        }

        public static void DestroyGameObject(this GameObject go)
        {
            if (go != null)
                GameObject.Destroy(go);
        }
        /// <summary>
        /// Destroys every active descendant at any depth, not only the direct children; go itself
        /// is kept.
        /// </summary>
        public static void DestroyAllChild(this GameObject go)
        {
            Transform[] ts = go.GetComponentsInChildren<Transform>();
            for (int i = 0; i < ts.Length; i++)
            {
                // The array was collected before the loop, and Destroy takes effect at the end of
                // the frame, so the loop still sees every entry.
                if(ts[i]!= go.transform)
                DestroyGameObject(ts[i].gameObject);
            }
        }
        /// <summary>
        /// The timer gets no handle, so the delayed destroy cannot be cancelled, and the null check
        /// runs only when it is scheduled.
        /// </summary>
        public static void DestroyGameObject(this GameObject go,float Delay)
        {
            if (go != null)
                vp_Timer.In(Delay, () => { GameObject.Destroy(go); }, null);
        }
        #endregion

        #region 获取物体方位
        public enum ObjectOrientType { None, LeftUp, Left, LeftDown, Up, Middle, Down, RightUp, Right, RightDown }
        /// <summary>
        /// Returns one of nine regions, or None if no branch matches. Example: a viewport point
        /// (-0.3, 0.5) clamps to (0, 0.5), which gives Left, and (1.2, 1.4) gives RightUp.
        /// </summary>
        public static ObjectOrientType GetObjectOrientWithCamera(this GameObject go,Camera camera)
        {
            // The viewport point runs 0..1 across the view, so the clamp finds the edges it passed.
            Vector3 temp = camera.WorldToViewportPoint(go.transform.position);
            float x = Mathf.Clamp(temp.x, 0, 1);
            float y = Mathf.Clamp(temp.y, 0, 1);
            // Exact float comparisons work here because Clamp returns either the bound or the
            // unchanged input.
            if (x == 0 && y == 1)
            {
                return ObjectOrientType.LeftUp;
            }
            else if (x == 0 && y == temp.y)
            {
                return ObjectOrientType.Left;
            }
            else if (x == 0 && y == 0)
            {
                return ObjectOrientType.LeftDown;
            }
            else if (x == temp.x && y == 1)
            {
                return ObjectOrientType.Up;
            }
            else if (x == temp.x && y == temp.y)
            {
                return ObjectOrientType.Middle;
            }
            else if (x == temp.x && y == 0)
            {
                return ObjectOrientType.Down;
            }
            else if (x == 1 && y == 1)
            {
                return ObjectOrientType.RightUp;
            }
            else if (x == 1 && y == temp.y)
            {
                return ObjectOrientType.Right;
            }
            else if (x == 1 && y == 0)
            {
                return ObjectOrientType.RightDown;
            }
            else
                return ObjectOrientType.None;
        }


        #endregion

        #region 人的视野范围

        public enum OutType
        {
            Null,
            Left,
            Right
        }

        /// <summary>
        /// width and height are a pixel rectangle centred on the screen. Example: on a 1920×1080
        /// screen with width 960, x runs from 480 to 1440, and returns true when the point lies
        /// inside on both axes, edges included.
        /// </summary>
        public static bool IsInSpecifiedView(this GameObject go, Camera camera, float width, float height, ref OutType type)
        {
            float WidthPricent = width / Screen.width;
            float HeightPricent = height / Screen.height;
            Vector2 point = camera.WorldToScreenPoint(go.transform.position);
            // Screen.width / 2 is integer division, so an odd width such as 1921 gives 960.
            float x_Min = Screen.width / 2 - Screen.width * WidthPricent / 2f;
            float x_Max = x_Min + Screen.width * WidthPricent;

            float y_Min = Screen.height / 2 - Screen.height * HeightPricent / 2f;
            float y_Max = y_Min + Screen.height * HeightPricent;


            // type depends only on x: Left at or beyond the left edge, Right at or beyond the
            // right edge, Null in between. A point exactly on an edge is still counted as inside.
            if (x_Min == Mathf.Clamp(point.x, x_Min, x_Max))
            {
                type = OutType.Left;
            }
            else if (x_Max == Mathf.Clamp(point.x, x_Min, x_Max))
            {
                type = OutType.Right;
            }
            else
            {
                type = OutType.Null;
            }
            if ((point.x) == Mathf.Clamp(point.x, x_Min, x_Max) && point.y == Mathf.Clamp(point.y, y_Min, y_Max))
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        #endregion

        #region 把视野内,对象广角Transform转换
        /// <summary>
        /// The target is distance units along obj's local right axis, raised 4 units in world y.
        /// </summary>
        public static void MoveToObjCenter(this Camera ca, GameObject obj, float distance, float speed, DG.Tweening.Ease moveType, DG.Tweening.TweenCallback OnCompleteHandle)
        {
            Vector3 position = Vector3.zero;
            // A Ray normalizes its direction, so distance is measured in world units whatever the
            // object's scale.
            Ray ray = new Ray(obj.transform.position, obj.transform.right);
            position = ray.GetPoint(distance);
            var t = DG.Tweening.ShortcutExtensions.DOMove(ca.transform, new Vector3(position.x, position.y + 4, position.z), speed, false);
            var t2 = DG.Tweening.ShortcutExtensions.DORotate(ca.transform, Vector3.zero, 30, DG.Tweening.RotateMode.Fast);
            DG.Tweening.TweenSettingsExtensions.SetEase(t, moveType);
            DG.Tweening.TweenSettingsExtensions.SetEase(t2, DG.Tweening.Ease.Linear);
            // With speed-based tweens the duration argument becomes a speed: speed is units per
            // second for the move and 30 is degrees per second for the rotation to zero.
            DG.Tweening.TweenSettingsExtensions.SetSpeedBased(t2, true);
            DG.Tweening.TweenSettingsExtensions.SetSpeedBased(t, true);
            // The callback hangs only on the move tween, so it can fire before or after the
            // rotation has finished.
            DG.Tweening.TweenSettingsExtensions.OnComplete(t, OnCompleteHandle);
        }
        /// <summary>
        /// Tweens the camera over time seconds so the role lands at the centre of its x and y.
        /// </summary>
        public static void MoveRoleToCenter(this Camera camera, GameObject role,float time)
        {
            // The offsets are in camera space but are added to world x and y while world z is
            // kept; the two coincide only while the camera has no rotation.
            Vector3 localPos = camera.transform.InverseTransformPoint(role.transform.position);
            DG.Tweening.ShortcutExtensions.DOMove(camera.transform, new Vector3(camera.transform.position.x + localPos.x, camera.transform.position.y + localPos.y, camera.transform.position.z), time, false);
        }

        #endregion

        #region 从屏幕上删除GameObject

        /// <summary>
        /// 判断物体是否没出屏幕，如果超出就把obj对像删除
        /// </summary>
        /// <param name="obj">判断的物体</param>
        public static void BeyondScreen(this GameObject obj)
        {

            if (Camera.main == null)
                return;
            if (obj == null)
                return;

            Vector3 r = Camera.main.WorldToViewportPoint(obj.transform.position);

            // Viewport coordinates run from 0 to 1, and the edges count as outside. Example: r.x
            // of exactly 1.0 destroys the object.
            if (r.x <= 0 || r.x >= 1 || r.y <= 0 || r.y >= 1)
            {
                obj.DestroyGameObject();
            }
        }


        /// <summary>
        /// 判断物体是否超出屏幕，超出则返回true
        /// </summary>
        /// <param name="obj">判断的物体</param>
        public static bool IsBeyondScreen(this GameObject obj)
        {
            // With no main camera it logs an error and reports out of screen; a null obj reports
            // false.
            if (Camera.main == null)
            {
                Debug.LogError("没有找到主相机");
                return true;
            }
            if (obj == null)
                return false;

            Vector3 r = Camera.main.WorldToViewportPoint(obj.transform.position);

            if (r.x <= 0 || r.x >= 1 || r.y <= 0 || r.y >= 1)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 向量
        /// <summary>
        /// Compares world-space axis-aligned bounds, so rotated or oddly shaped colliders can
        /// report overlap even when their shapes do not touch.
        /// </summary>
        public static bool ColliderIntersects(Collider obj1, Collider obj2)
        {
            Bounds b1 = obj1.bounds;
            Bounds b2 = obj2.bounds;
            return b1.Intersects(b2);
        }
        /// <summary>
        /// <para>计算向量v在向量n上的投影向量</para>
        /// </summary>
        /// <param name="v"></param>
        /// <param name="n"></param>
        /// <returns></returns>
        public static Vector3 MyProject(this Vector3 v, Vector3 n)
        {
            // The part of v along n, divided by n's squared length so n need not have length 1.
            return Vector3.Dot(v, n) / Vector3.Dot(n, n) * n;
        }

        #endregion

        #region 判断字符串是否数字
        /// <summary>
        /// Example: "+12", "3." and ".5" match, while "1e3" and " 1" do not; Regex.IsMatch throws
        /// on a null value.
        /// </summary>
        public static bool IsNumeric(this string value)
        {
            // At least one digit, so an empty string, a lone sign or a lone "." is not a number.
            return System.Text.RegularExpressions.Regex.IsMatch(value, @"^[+-]?(\d+[.]?\d*|[.]\d+)$");
        }

        public static bool IsEqualZero(this string value)
        {
            // Returns true only for the exact text "0" and false for anything else, including
            // "0.0" and null.
            if (value == "0")
                return true;

            return false;
        }

        /// <summary>
        /// Returns 0 for null, empty or unparseable input, so 0 cannot be told apart from a failed
        /// parse.
        /// </summary>
        public static int GetNumberInt(this string str)
        {
            int num=0;
            if (str != null && str != string.Empty)
            {
                // Removes every character except digits, dots and minus signs, so "a1b2" becomes
                // "12" and "-5" stays negative.
                str = System.Text.RegularExpressions.Regex.Replace(str, "[^\\d.\\d-]", "");
                // Example: "12.5" passes this pattern but int.TryParse rejects it, so 0 is
                // returned; "1-2" fails the pattern and also gives 0.
                if (System.Text.RegularExpressions.Regex.IsMatch(str, @"^[+-]?\d*[.]?\d*$"))
                {
                    // On failure TryParse sets num to 0.
                    int.TryParse(str, out num);
                }
            }

            return num;
        }
        #endregion

        #region 余浮点数

        /// <summary>
        /// Absolute tolerance used by FloatIszero.
        /// </summary>
        private const float PRECISION = 0.000001f;

        /// <summary>
        /// 判断一个浮点数是否是0
        /// </summary>
        /// <returns></returns>
        public static bool FloatIszero(this float x)
        {
            // Example: 1e-7 counts as zero and 2e-6 does not; the bound itself counts as zero.
            if (System.Math.Abs(x) <= PRECISION)
            {
                return true;
            }
            else
                return false;
        }
        #endregion
    }
}
