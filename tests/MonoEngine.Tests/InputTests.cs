/*
 * Tests the input components against the simulated engine in Host. The pointer listeners pass each
 * callback to the delegates assigned to them, and the shrink listener animates scale while
 * pressed. UItemDrag clamps its position and reports a press lifecycle, ScrollRectHelper steps and
 * eases between pages, TouchController manages gesture subscriptions, and UnityDispatcher turns
 * engine messages into events. Callbacks append strings to the shared log, and each test compares
 * its contents, count or order. Host.SetInput, Host.Run, Host.Frame and Host.SendMessage drive
 * input, time and messages, so the assertions depend on the order of these calls within a test.
 */
using System.Collections.Generic;
using System.Reflection;
using EasyToucher;
using MonoEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace MonoEngine.Tests
{
    public class InputTests
    {
        /// <summary>
        /// Collects one string per callback. Assertions check both count and order, so a callback
        /// raised twice or out of turn fails the test.
        /// </summary>
        readonly List<string> log = new List<string>();
        /// <summary>
        /// One shared event object lets each callback report whether it received the exact instance
        /// passed in (e == data).
        /// </summary>
        readonly PointerEventData data = new PointerEventData();

        /// <summary>
        /// xUnit builds a new instance for every test, so clearing Host here keeps state Host holds
        /// from one test from carrying into the next.
        /// </summary>
        public InputTests() { Host.Clear(); }

        [Fact]
        public void EventTriggerListenerPassesEachEventAndSkipsClickInMultiTouch()
        {
            GameObject button = new GameObject("button");
            EventTriggerListener listener = EventTriggerListener.Get(button);
            // Get returns the existing listener whether it is given the GameObject or its
            // transform, rather than adding a second component.
            Assert.Same(listener, EventTriggerListener.Get(button.transform));
            // Logs the sender name plus whether the event is the same instance, so each correct
            // call adds "buttonTrue".
            EventTriggerListener.PointerDelegate pointer = (go, e) => log.Add(go.name + (e == data));
            listener.onClick = listener.onMorePointClick = listener.onEnter = listener.onExit = pointer;
            listener.onDown = listener.onUp = listener.onDrag = pointer;
            listener.onSelect = listener.onUpdateSelect = (go, e) => log.Add(go.name + (e == data));

            // Eight calls must yield nine matching entries, so at least one call reaches more than
            // one of the delegates assigned above.
            listener.OnPointerClick(data);
            listener.OnPointerEnter(data);
            listener.OnPointerExit(data);
            listener.OnPointerDown(data);
            listener.OnPointerUp(data);
            listener.OnDrag(data);
            listener.OnSelect(data);
            listener.OnUpdateSelected(data);
            Assert.Equal(9, log.FindAll(s => s == "buttonTrue").Count);

            log.Clear();
            // This sets up the multi-touch case the test is named for. The same click must now log
            // exactly one entry.
            Host.SetInput(2);
            listener.OnPointerClick(data);
            Assert.Single(log);
        }

        [Fact]
        public void UIEventListenerPassesItselfWithDragEventsAndSkipsClickInMultiTouch()
        {
            GameObject item = new GameObject("item");
            // Here Get takes the transform first and the GameObject second, checking the same
            // identity in the other direction.
            UIEventListener listener = UIEventListener.Get(item.transform);
            Assert.Same(listener, UIEventListener.Get(item));
            // These delegates receive the listener itself instead of a GameObject. "TrueTrue"
            // means both the listener and the event instance matched.
            UIEventListener.PointerDelegate pointer = (l, e) => log.Add((l == listener) + "" + (e == data));
            listener.onClick = listener.onMorePointClick = listener.onEnter = listener.onExit = pointer;
            listener.onDown = listener.onUp = listener.onStartDrag = listener.onDrag = listener.onEndDrag = pointer;
            listener.onSelect = listener.onUpdateSelect = (l, e) => log.Add((l == listener) + "" + (e == data));

            // Ten calls, including begin-drag and end-drag, must give eleven matching entries.
            listener.OnPointerClick(data);
            listener.OnPointerDown(data);
            listener.OnPointerUp(data);
            listener.OnPointerEnter(data);
            listener.OnPointerExit(data);
            listener.OnBeginDrag(data);
            listener.OnDrag(data);
            listener.OnEndDrag(data);
            listener.OnSelect(data);
            listener.OnUpdateSelected(data);
            Assert.Equal(11, log.FindAll(s => s == "TrueTrue").Count);

            log.Clear();
            // Three touches is also treated as multi-touch, so the click logs one entry.
            Host.SetInput(3);
            listener.OnPointerClick(data);
            Assert.Single(log);
        }

        [Fact]
        public void ShrinkListenerShrinksOnPressAndReturnsToThePressedScale()
        {
            GameObject button = new GameObject("button");
            // Starting from scale 2 shows that the shrink is relative to the scale held at press
            // time, not to one.
            button.transform.localScale = Vector3.one * 2;
            ShrinkAniEventTriggerListener listener = ShrinkAniEventTriggerListener.Get(button);
            // An empty click handler is still needed: the next test shows that without onClick no
            // scaling happens.
            listener.onClick = (go, e) => { };
            listener.OnPointerDown(data);
            // Host.Run advances simulated time. After 0.1 s the scale is partway between 2 and its
            // shrunk value.
            Host.Run(0.1f);
            Assert.InRange(button.transform.localScale.x, 1.9f, 1.99f);
            Host.Run(0.2f);
            // After 0.3 s in total it has settled at 1.9, that is 95% of the pressed scale of 2.
            Assert.Equal(1.9f, button.transform.localScale.x, 4);

            listener.OnPointerUp(data);
            Host.Run(0.3f);
            // Releasing eases back to exactly the scale held when pressed.
            Assert.Equal(2f, button.transform.localScale.x, 4);
        }

        [Fact]
        public void ShrinkListenerWithoutClickDoesNotScaleButStillReportsPress()
        {
            GameObject button = new GameObject("button");
            ShrinkAniEventTriggerListener listener = ShrinkAniEventTriggerListener.Get(button.transform);
            // No onClick is set, so the scale stays at one, but onDown and onUp still fire.
            listener.onDown = listener.onUp = (go, e) => log.Add(go.name);
            listener.OnPointerDown(data);
            Host.Run(0.3f);
            listener.OnPointerUp(data);
            Assert.Equal(Vector3.one, button.transform.localScale);
            Assert.Equal(2, log.Count);
        }

        /// <summary>
        /// Builds a 100 by 100 draggable item on a 1280 by 720 screen. The camera tagged UICamera
        /// has orthographic size 360, half the screen height, so one world unit matches one pixel
        /// and positions read as pixels.
        /// </summary>
        UItemDrag MakeDragItem(Transform parent)
        {
            Host.SetScreen(1280, 720);
            GameObject cam = new GameObject("cam", typeof(Camera));
            cam.tag = "UICamera";
            cam.GetComponent<Camera>().orthographicSize = 360;
            GameObject item = new GameObject("item", typeof(RectTransform));
            item.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
            if (parent != null) item.transform.SetParent(parent, false);
            UItemDrag drag = item.AddComponent<UItemDrag>();
            drag.OnClick += go => log.Add("click");
            drag.OnLongPress += go => log.Add("long");
            drag.OnPressStart += go => log.Add("start");
            drag.OnPressUpdate += go => log.Add("update");
            drag.OnPressOver += (go, e) => log.Add("over");
            return drag;
        }

        [Fact]
        public void UItemDragMovesInsideTheScreenAndReportsThePress()
        {
            UItemDrag drag = MakeDragItem(null);
            drag.OnPointerDown(data);
            // Dragging moves the item by the event delta.
            drag.OnDrag(new PointerEventData { delta = new Vector2(100, -50) });
            Assert.Equal(new Vector3(100, -50, 0), drag.transform.position);
            // A huge delta is clamped so the item stays on screen: 640 - 50 = 590 across and 360 -
            // 50 = 310 down, which is half the screen minus half the item.
            drag.OnDrag(new PointerEventData { delta = new Vector2(5000, -5000) });
            Assert.Equal(new Vector3(590, -310, 0), drag.transform.position);
            // One frame while pressed after a drag logs update. The release then logs over, and
            // the click after a drag logs nothing.
            Host.Frame();
            drag.OnPointerUp(data);
            drag.OnPointerClick(data);
            Assert.Equal(new[] { "start", "update", "over" }, log);

            // With IsActiveDrag off, drag deltas no longer move the item.
            drag.IsActiveDrag = false;
            drag.OnPointerDown(data);
            drag.OnDrag(new PointerEventData { delta = new Vector2(-100, 0) });
            Assert.Equal(590, drag.transform.position.x);
            // With IsActive off, neither press nor release reports anything.
            drag.IsActive = false;
            log.Clear();
            drag.OnPointerDown(data);
            drag.OnPointerUp(data);
            Assert.Empty(log);
        }

        [Fact]
        public void UItemDragKeepsInsideTheParent()
        {
            GameObject panel = new GameObject("panel", typeof(RectTransform));
            panel.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 300);
            UItemDrag drag = MakeDragItem(panel.transform);
            // ParentSize clamps in the parent's local space: 400/2 - 50 = 150 and 300/2 - 50 =
            // 100.
            drag.sizeRoot = UItemDrag.SizeRoot.ParentSize;
            drag.OnPointerDown(data);
            drag.OnDrag(new PointerEventData { delta = new Vector2(1000, 1000) });
            Assert.Equal(new Vector3(150, 100, 0), drag.transform.localPosition);
        }

        [Fact]
        public void UItemDragClickLongPressAndExit()
        {
            UItemDrag drag = MakeDragItem(null);
            // A plain press and release gives start, over, click, with no update because nothing
            // was dragged.
            drag.OnPointerDown(data);
            drag.OnPointerUp(data);
            drag.OnPointerClick(data);
            Assert.Equal(new[] { "start", "over", "click" }, log);

            log.Clear();
            drag.OnPointerDown(data);
            // The long-press threshold lies between 0.9 s and 1.4 s of holding.
            Host.Run(0.9f);
            Assert.DoesNotContain("long", log);
            Host.Run(0.5f);
            drag.OnPointerUp(data);
            // After a long press, the click that follows is not reported.
            drag.OnPointerClick(data);
            Assert.Equal(new[] { "start", "long", "over" }, log);

            log.Clear();
            drag.OnPointerDown(data);
            // Leaving the item while pressed cancels the press: no long press and no over, even
            // after 1.5 s.
            drag.OnPointerExit(data);
            Host.Run(1.5f);
            Assert.Equal(new[] { "start" }, log);
        }

        /// <summary>
        /// The scroll object gets a Group holding one ScreenPart. Three AddScreen calls bring Group
        /// to four children, so there are four pages, index 0 to 3, spaced 1/3 apart in normalized
        /// position.
        /// </summary>
        ScrollRectHelper MakePages()
        {
            GameObject scroll = new GameObject("scroll");
            Scene.Child(Scene.Child(scroll.transform, "Group").transform, "ScreenPart");
            ScrollRectHelper helper = scroll.AddComponent<ScrollRectHelper>();
            for (int i = 0; i < 3; i++) helper.AddScreen();
            return helper;
        }

        [Fact]
        public void ScrollRectHelperPagesStepAndEase()
        {
            ScrollRectHelper helper = MakePages();
            Assert.Equal(4, helper.transform.Find("Group").childCount);
            UnityEngine.UI.ScrollRect rect = helper.GetComponent<UnityEngine.UI.ScrollRect>();

            // After one 0.1 s frame the index is already 1, while the position has eased halfway,
            // to 1/6 of the way toward page 1 at 1/3.
            helper.MoveRight();
            Host.Frame(0.1f);
            Assert.Equal(1, helper.NowIndex);
            Assert.Equal(1 / 6f, rect.horizontalNormalizedPosition, 4);
            // Five more seconds let the ease settle on 1/3.
            Host.Run(5);
            Assert.Equal(1 / 3f, rect.horizontalNormalizedPosition, 3);
            // The index clamps at the last page, 3, and the first page, 0, however many extra
            // moves are made.
            for (int i = 0; i < 5; i++) helper.MoveRight();
            Assert.Equal(3, helper.NowIndex);
            for (int i = 0; i < 5; i++) helper.MoveLeft();
            Assert.Equal(0, helper.NowIndex);

            // In vertical mode the same MoveRight drives verticalNormalizedPosition, which is
            // halfway to 1/3 after one 0.1 s frame.
            helper.SrectDir = ScrollRectHelper.Direction.Vertical;
            helper.MoveRight();
            Host.Frame(0.1f);
            Assert.Equal(1 / 6f, rect.verticalNormalizedPosition, 4);
        }

        [Fact]
        public void ScrollRectHelperEndDragPicksThePageByTheDragDirection()
        {
            ScrollRectHelper helper = MakePages();
            UnityEngine.UI.ScrollRect rect = helper.GetComponent<UnityEngine.UI.ScrollRect>();
            // While a drag is in progress, the frame leaves a hand-set position alone instead of
            // easing it.
            helper.OnBeginDrag(new PointerEventData { position = new Vector2(100, 0), delta = new Vector2(5, 0) });
            rect.horizontalNormalizedPosition = 0.45f;
            Host.Frame();
            Assert.Equal(0.45f, rect.horizontalNormalizedPosition);
            // 0.45 lies between page 1 (1/3) and page 2 (2/3). A drag that ends to the right of
            // where it began picks page 2, even though page 1 is nearer.
            helper.OnEndDrag(new PointerEventData { position = new Vector2(300, 0), delta = new Vector2(5, 0) });
            Assert.Equal(2, helper.NowIndex);

            helper.OnBeginDrag(new PointerEventData { position = new Vector2(300, 0), delta = new Vector2(-5, 0) });
            rect.horizontalNormalizedPosition = 0.45f;
            // From the same position a leftward drag picks page 1, so the choice follows the drag
            // direction.
            helper.OnEndDrag(new PointerEventData { position = new Vector2(100, 0), delta = new Vector2(-5, 0) });
            Assert.Equal(1, helper.NowIndex);

            helper.SrectDir = ScrollRectHelper.Direction.Vertical;
            // In vertical mode the y coordinates decide: a drag from 100 up to 300 also picks page
            // 2.
            helper.OnBeginDrag(new PointerEventData { position = new Vector2(0, 100) });
            rect.verticalNormalizedPosition = 0.45f;
            helper.OnEndDrag(new PointerEventData { position = new Vector2(0, 300) });
            Assert.Equal(2, helper.NowIndex);
        }

        [Fact]
        public void TouchControllerRegistersOncePausesAndDestroys()
        {
            TouchController touch = new TouchController();
            EasyTouch.SimpleTapHandler tap = g => log.Add("tap");
            EasyTouch.DragHandler drag = g => log.Add("drag");
            EasyTouch.LongTapHandler longTap = g => log.Add("long");
            // Registering the same tap handler twice must still call it only once per gesture.
            touch.SimpleTap(tap, true);
            touch.SimpleTap(tap, true);
            touch.Drag(drag, true);
            // The long-tap handler is registered now, but its gesture is first reported only while
            // touch is paused.
            touch.LongTap(longTap, true);
            Gesture gesture = new Gesture();
            Host.ReportGesture("On_SimpleTap", gesture);
            Host.ReportGesture("On_Drag", gesture);
            Assert.Equal(new[] { "tap", "drag" }, log);

            // TouchActive(false) logs a console message and suppresses every registered handler
            // until touch is enabled again.
            Assert.Contains("暂停所有触摸消息", ConsoleLog.Of(() => touch.TouchActive(false)));
            Host.ReportGesture("On_SimpleTap", gesture);
            Host.ReportGesture("On_LongTap", gesture);
            Assert.Contains("开启所有触摸消息", ConsoleLog.Of(() => touch.TouchActive(true)));
            // Enabling twice must not register the handlers a second time: the drag and long tap
            // after this each log once.
            touch.TouchActive(true);
            Host.ReportGesture("On_Drag", gesture);
            Host.ReportGesture("On_LongTap", gesture);
            Assert.Equal(new[] { "tap", "drag", "drag", "long" }, log);

            // Drag(handler, false) removes only that handler. Destroy then removes the rest, so no
            // further entries appear and the count stays at four.
            touch.Drag(drag, false);
            Host.ReportGesture("On_Drag", gesture);
            touch.Destroy();
            Host.ReportGesture("On_SimpleTap", gesture);
            Host.ReportGesture("On_LongTap", gesture);
            Assert.Equal(4, log.Count);
        }

        [Fact]
        public void UnityDispatcherRaisesAnEventForEachMessage()
        {
            GameObject go = new GameObject("relay");
            UnityDispatcher d = go.AddComponent<UnityDispatcher>();
            Collider collider = new GameObject("c").AddComponent<Collider>();
            Collision collision = new Collision();
            ControllerColliderHit hit = new ControllerColliderHit();
            Collider2D collider2D = new GameObject("c2").AddComponent<Collider2D>();
            RenderTexture source = new RenderTexture(2, 1, 0), dest = new RenderTexture(2, 1, 0);
            // Subscribes to every public event through reflection, choosing a handler by delegate
            // type. Each handler logs the event name plus whether every argument matched, and the
            // final branch covers the render-image handler.
            foreach (EventInfo e in typeof(UnityDispatcher).GetEvents())
            {
                string n = e.Name;
                System.Delegate h;
                if (e.EventHandlerType == typeof(UnityDispatcher.EventHandler)) h = new UnityDispatcher.EventHandler(g => log.Add(n + (g == go)));
                else if (e.EventHandlerType == typeof(UnityDispatcher.TriggerHandler)) h = new UnityDispatcher.TriggerHandler((g, c) => log.Add(n + (g == go && c == collider)));
                else if (e.EventHandlerType == typeof(UnityDispatcher.CollisionHandler)) h = new UnityDispatcher.CollisionHandler((g, c) => log.Add(n + (g == go && c == collision)));
                else if (e.EventHandlerType == typeof(UnityDispatcher.ControllerColliderHitHandler)) h = new UnityDispatcher.ControllerColliderHitHandler((g, c) => log.Add(n + (g == go && c == hit)));
                else if (e.EventHandlerType == typeof(UnityDispatcher.ApplicationStateHandler)) h = new UnityDispatcher.ApplicationStateHandler((g, s) => log.Add(n + (g == go && s)));
                else if (e.EventHandlerType == typeof(UnityDispatcher.TriggerHandler2D)) h = new UnityDispatcher.TriggerHandler2D((g, c) => log.Add(n + (g == go && c == collider2D)));
                else h = new UnityDispatcher.RenderImageHandler((g, s, t) => log.Add(n + (g == go && s == source && t == dest)));
                e.AddEventHandler(d, h);
            }
            // Each plain message is sent with true, so the application-state handlers see a true
            // flag.
            string[] plain = { "OnMouseEnter", "OnMouseOver", "OnMouseExit", "OnMouseDown", "OnMouseUp", "OnMouseDrag", "OnBecameVisible", "OnBecameInvisible", "OnPreRender", "OnPostRender", "OnRenderObject", "OnApplicationPause", "OnApplicationFocus", "OnApplicationQuit", "OnGUI" };
            foreach (string m in plain) Host.SendMessage(go, m, true);
            foreach (string m in new[] { "OnTriggerEnter", "OnTriggerExit", "OnTriggerStay" }) Host.SendMessage(go, m, collider);
            foreach (string m in new[] { "OnCollisionEnter", "OnCollisionStay", "OnCollisionExit" }) Host.SendMessage(go, m, collision);
            Host.SendMessage(go, "OnControllerColliderHit", hit);
            Host.SendMessage(go, "OnTriggerEnter2D", collider2D);
            Host.SendMessage(go, "OnTriggerExit2D", collider2D);
            Host.SendMessage(go, "OnRenderImage", source, dest);
            // FixedUpdate is sent directly. The frame then raises the update and late-update
            // events, deactivation raises Disable, and destruction raises the destroy event.
            Host.SendMessage(go, "FixedUpdate");
            Host.Frame();
            go.SetActive(false);
            Object.Destroy(go);

            // The expected names are the dispatcher's event names in sending order, each followed
            // by True. The list must match exactly, so every message raises its event once.
            string[] events = { "MouseEnter", "MouseOver", "MouseExit", "MouseDown", "MouseUp", "MouseDrag", "BecameVisible", "BecameInvisible", "PreRender", "PostRender", "RenderObject", "ApplicationPause", "ApplicationFocus", "ApplicationQuit", "Ongui",
                "TriggerEnter", "TriggerExit", "TriggerStay", "CollisionEnter", "CollisionStay", "CollisionExit", "controllerColliderHit", "Trigger2DEnter", "TriggerExit2D", "RenderImage", "OnFixedUpdate", "OnUpdate", "OnLateUpdate", "Disable", "DestroyHanlder" };
            Assert.Equal(System.Array.ConvertAll(events, n => n + "True"), log);

            GameObject camera = new GameObject("camera");
            // A second dispatcher checks that reactivation raises Enable.
            camera.AddComponent<UnityDispatcher>().Enable += g => log.Add("Enable");
            camera.SetActive(false);
            camera.SetActive(true);
            Assert.Equal("Enable", log[log.Count - 1]);
            // With a red pixel in source, OnRenderImage must leave that pixel in dest as well.
            source.pixels[1] = Color.red;
            Host.SendMessage(camera, "OnRenderImage", source, dest);
            Assert.Equal(1, dest.pixels[1].r);
        }
    }
}
