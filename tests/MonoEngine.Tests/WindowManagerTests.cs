/*
 * Tests two view managers. UIMgr loads a registered path from the resources under UI/, creates it
 * under the given parent, adds the registered component type, and keeps the view in Model.CacheDic
 * and Model.ActiveViewList. UIOption values hide the view, hide others or destroy it.
 * UIFromAssetMgr does the same from a prefab given at registration. The constructor registers four
 * prefabs and four paths so each test can open them.
 */
using MonoEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MonoEngine.Tests
{
    public class WindowManagerTests
    {
        /// <summary>
        /// An empty component type registered for every path, so the tests can check the opened
        /// view's type.
        /// </summary>
        public class LoginView : MonoBehaviour { }

        readonly UIMgr mgr;
        readonly Transform canvas;

        public WindowManagerTests()
        {
            Host.Clear();
            foreach (string path in new[] { "Login/LoginView", "A/One", "A/Two", "A/Three" })
                Host.AddResource("UI/" + path, new GameObject(path + "Prefab"));
            canvas = new GameObject("Canvas").transform;
            mgr = new UIMgr();
            foreach (string path in new[] { "Login/LoginView", "A/One", "A/Two", "A/Three" })
                mgr.Register(path, typeof(LoginView));
        }

        [Fact]
        public void UIMgrOpensCachesAndClosesAView()
        {
            Scene.Child(canvas, "Back");
            Scene.Child(canvas, "Hud");
            Scene.Child(canvas, "Top");
            MonoBehaviour view = mgr.OpenWindow("Login/LoginView", canvas);
            Assert.IsType<LoginView>(view);
            Assert.Equal("LoginView", view.gameObject.name);
            Assert.Same(canvas, view.transform.parent);
            // The view goes after the three existing children, so it draws in front of them.
            Assert.Equal(3, view.transform.GetSiblingIndex());
            Assert.Same(view, mgr.Model.CacheDic["Login/LoginView"]);
            Assert.Contains(view, mgr.Model.ActiveViewList);

            // CloseSelf on an open view hides it and returns the cached instance. Opening again
            // reactivates that same instance and puts it last again.
            Assert.Same(view, mgr.OpenWindow("Login/LoginView", canvas, UIOption.CloseSelf));
            Assert.False(view.gameObject.activeSelf);
            Assert.Same(view, mgr.OpenWindow("Login/LoginView", canvas));
            Assert.True(view.gameObject.activeSelf);
            Assert.Equal(3, view.transform.GetSiblingIndex());
        }

        [Fact]
        public void UIMgrOpensInAllFourFormsAndRefusesUnknownNames()
        {
            // The option-only forms leave the view without a parent, and the parent forms place it
            // under canvas. All three count as active.
            Assert.IsType<LoginView>(mgr.OpenWindow("A/One", UIOption.InFront));
            Assert.Null(mgr.OpenWindow<LoginView>("A/Two", UIOption.InFront).transform.parent);
            Assert.Same(canvas, mgr.OpenWindow<LoginView>("A/Three", canvas).transform.parent);
            Assert.Equal(3, mgr.Model.ActiveViewList.Count);

            // An empty path is not registered, and an unregistered path logs a message and returns
            // null.
            mgr.Register("", typeof(LoginView));
            Assert.False(mgr.Model.PathDic.ContainsKey(""));
            MonoBehaviour missing = null;
            Assert.Contains("请使用Register方法注册UI对象！Nope", ConsoleLog.Of(() => missing = mgr.OpenWindow("Nope", canvas)));
            Assert.Null(missing);

            Host.AddResource("UI/B/LoginView", new GameObject("p"));
            // Registering a path with no resource behind it does not stop another path from
            // opening.
            mgr.Register("LoginView", typeof(LoginView));
            mgr.Register("B/LoginView", typeof(LoginView));
            Assert.NotNull(mgr.OpenWindow("B/LoginView", canvas));
            // Registering an existing path again replaces its component type.
            mgr.Register("Login/LoginView", typeof(Image));
            Assert.IsType<Image>(mgr.OpenWindow("Login/LoginView", canvas));
        }

        [Fact]
        public void UIMgrCloseFrontHidesTheViewInFrontAndCloseOtherHidesAll()
        {
            MonoBehaviour one = mgr.OpenWindow("A/One", canvas);
            MonoBehaviour two = mgr.OpenWindow("A/Two", canvas);
            MonoBehaviour three = mgr.OpenWindow("A/Three", canvas);
            // Each new view goes last among its siblings.
            Assert.Equal(2, three.transform.GetSiblingIndex());

            // CloseFront hides the view in front, three, while one and two stay shown.
            mgr.OpenWindow("A/One", canvas, UIOption.CloseFront);
            Assert.True(one.gameObject.activeSelf);
            Assert.True(two.gameObject.activeSelf);
            Assert.False(three.gameObject.activeSelf);

            // CloseOther hides every other view.
            mgr.OpenWindow("A/Two", canvas, UIOption.CloseOther);
            Assert.False(one.gameObject.activeSelf);
            Assert.True(two.gameObject.activeSelf);
        }

        [Fact]
        public void UIMgrDestroyForgetsTheViewAndADestroyedCacheIsLoadedAgain()
        {
            MonoBehaviour view = mgr.OpenWindow("Login/LoginView", canvas);
            // A destroyed cached view is loaded again from the resource, and the destroyed one
            // drops out of the active list.
            UnityEngine.Object.Destroy(view.gameObject);
            MonoBehaviour again = mgr.OpenWindow("Login/LoginView", canvas);
            Assert.NotSame(view, again);
            Assert.Equal("LoginView", again.gameObject.name);
            Assert.Same(canvas, again.transform.parent);
            Assert.Equal(new[] { again }, mgr.Model.ActiveViewList);

            Image other = again.gameObject.AddComponent<Image>();
            // GetUiName matches by GameObject, so any component on the view's object yields its
            // path, and an unknown object yields an empty string.
            Assert.Equal("Login/LoginView", mgr.Model.GetUiName(other));
            Assert.Equal("", mgr.Model.GetUiName(new GameObject("x").AddComponent<LoginView>()));

            // Destroy returns null, destroys the view and drops the registration, so the typed
            // open returns null until the path is registered again.
            Assert.Null(mgr.OpenWindow("Login/LoginView", UIOption.Destroy));
            Assert.True(again == null);
            Assert.Null(mgr.OpenWindow<LoginView>("Login/LoginView", UIOption.InFront));
            mgr.Register("Login/LoginView", typeof(LoginView));
            Assert.NotNull(mgr.OpenWindow<LoginView>("Login/LoginView", canvas));
        }

        [Fact]
        public void UIMgrSweepFreesCachedViewsNoLongerOpenOnceOverTheLimit()
        {
            MonoBehaviour one = mgr.OpenWindow("A/One", UIOption.InFront);
            mgr.OpenWindow("A/Two", UIOption.InFront);
            mgr.OpenWindow("A/Three", UIOption.InFront);
            // Taking one out of the active list leaves it only in the cache.
            mgr.Model.ActiveViewList.Remove(one);
            Host.Run(1.1f);
            Assert.False(one == null);

            // A fourth cached view is opened. The view that is no longer open is destroyed between
            // 4.8 s and 5.0 s later, leaving three cached.
            mgr.OpenWindow("Login/LoginView", UIOption.InFront);
            Host.Run(4.8f);
            Assert.False(one == null);
            Host.Run(0.2f);
            Assert.True(one == null);
            Assert.False(mgr.Model.CacheDic.ContainsKey("A/One"));
            Assert.Equal(3, mgr.Model.CacheDic.Count);
        }

        [Fact]
        public void UIFromAssetMgrOpensHidesAndDestroysAView()
        {
            UIFromAssetMgr assets = new UIFromAssetMgr();
            GameObject prefab = new GameObject("prefab");
            prefab.transform.localPosition = new Vector3(5, 5, 0);
            prefab.transform.localScale = Vector3.one * 2;
            // The second Register for the same name replaces the type, so LoginView is the
            // component added.
            assets.Register("Shop", typeof(Image), prefab);
            assets.Register("Shop", typeof(LoginView), prefab);
            Assert.True(assets.Model.IsRegister("Shop"));
            for (int i = 0; i < 3; i++) Scene.Child(canvas, "c" + i);

            MonoBehaviour shop = assets.OpenWindow("Shop", canvas);
            Assert.Equal(3, shop.transform.GetSiblingIndex());
            Assert.IsType<LoginView>(shop);
            Assert.Equal("Shop", shop.gameObject.name);
            // The instance is named after the key, and its local position and scale are reset
            // rather than copied from the prefab.
            Assert.Equal(Vector3.zero, shop.transform.localPosition);
            Assert.Equal(Vector3.one, shop.transform.localScale);

            Scene.Child(canvas, "Later");
            assets.CloseWindow("Shop");
            Assert.False(shop.gameObject.activeSelf);
            Assert.Same(shop, assets.OpenWindow("Shop", canvas));
            Assert.True(shop.gameObject.activeSelf);
            // Reopening moves it last again, now at index 4 after Later was added.
            Assert.Equal(4, shop.transform.GetSiblingIndex());
            Assert.Equal("Shop", assets.Model.GetUiName(shop));

            // Passing true destroys the view and unregisters the name.
            assets.CloseWindow("Shop", true);
            Assert.True(shop == null);
            Assert.False(assets.Model.IsRegister("Shop"));
        }

        [Fact]
        public void UIFromAssetMgrTypedFormsRegisterWhenGivenAnAsset()
        {
            UIFromAssetMgr assets = new UIFromAssetMgr();
            LoginView bag = null;
            // For an unregistered name, the typed form without an asset logs a message and returns
            // null.
            Assert.Contains("先调用Register注册UI", ConsoleLog.Of(() => bag = assets.OpenWindow<LoginView>("Bag")));
            Assert.Null(bag);

            // Given an asset, the typed form registers and opens the view, and a later call
            // without the asset returns the cached view.
            bag = assets.OpenWindow<LoginView>("Bag", new GameObject("bagPrefab"), canvas);
            Assert.NotNull(bag);
            Assert.Same(bag, assets.OpenWindow<LoginView>("Bag", canvas));

            // RemoveView destroys the view and empties the cache.
            assets.Model.RemoveView("Bag");
            Assert.True(bag == null);
            Assert.Empty(assets.Model.CacheDic);
        }
    }
}
