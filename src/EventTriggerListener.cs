/*
 * Routes Unity EventSystem pointer and selection callbacks on one GameObject to public delegate
 * fields. Each handler is called with that GameObject and the event data. Get finds or adds the
 * component, and callers then assign or combine handlers on the fields. Any field left null makes
 * its event a no-op.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 按钮点击事件定义。继承时使用EventTrigger可以实现重载事件，直接监听自定义组件则可以加若干个事件监听
/// </summary>
namespace MonoEngine
{
    /// <summary>
    /// The overridden handlers do not call the EventTrigger base versions, so entries set up in the
    /// inherited trigger list for those event types are not run. Events not overridden here, such
    /// as begin drag and scroll, still go through the base class.
    /// </summary>
    public class EventTriggerListener : EventTrigger
    {
        public delegate void PointerDelegate(GameObject go, PointerEventData eventData);
        public delegate void BaseDelegate(GameObject go, BaseEventData eventData);

        public PointerDelegate onClick;   //鼠标按下弹起触发，对应事件内部点击、长按
        public PointerDelegate onMorePointClick;    //鼠标按下弹起触发，对应事件内部点击、长按
        public PointerDelegate onEnter;    //鼠标进来触发
        public PointerDelegate onExit;     //鼠标离开触发
        public PointerDelegate onDown;     //鼠标按下触发
        public PointerDelegate onUp;       //鼠标弹起触发
        public PointerDelegate onDrag;      //拖曳 
        public BaseDelegate onSelect;     //选中的时候触发
        public BaseDelegate onUpdateSelect;//更新选择

        /// <summary>
        /// GetComponent also matches subclasses, so on an object that already holds a
        /// ShrinkAniEventTriggerListener this returns that component instead of adding a second
        /// one.
        /// </summary>
        public static EventTriggerListener Get(GameObject go)
        {
            EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
            if (listener == null) listener = go.AddComponent<EventTriggerListener>();
            return listener;
        }

        public static EventTriggerListener Get(Transform tr)
        {
            EventTriggerListener listener = tr.GetComponent<EventTriggerListener>();
            if (listener == null) listener = tr.gameObject.AddComponent<EventTriggerListener>();
            return listener;
        }

        //鼠标单击 - Click
        public override void OnPointerClick(PointerEventData eventData)
        {
            // onClick fires only while at most one touch is down (mouse input reports zero
            // touches), so a tap during a multi-finger gesture skips it. onMorePointClick has no
            // such check and fires on every click, after onClick when both are set.
            if (onClick != null && Input.touchCount <= 1)
                onClick(gameObject, eventData);

            if (onMorePointClick != null)
                onMorePointClick(gameObject, eventData);

        }

        //鼠标弹起
        public override void OnPointerUp(PointerEventData eventData)
        {
            if (onUp != null)
                onUp(gameObject, eventData);
        }

        //鼠标按下
        public override void OnPointerDown(PointerEventData eventData)
        {
            if (onDown != null)
                onDown(gameObject, eventData);
        }

        //鼠标进入
        public override void OnPointerEnter(PointerEventData eventData)
        {
            if (onEnter != null)
                onEnter(gameObject, eventData);
        }

        //鼠标退出
        public override void OnPointerExit(PointerEventData eventData)
        {
            if (onExit != null)
                onExit(gameObject, eventData);
        }

        public override void OnDrag(PointerEventData eventData)
        {
            if (onDrag != null)
                onDrag(gameObject, eventData);
        }

        //选中时
        public override void OnSelect(BaseEventData eventData)
        {
            if (onSelect != null)
                onSelect(gameObject, eventData);
        }

        //更新选中
        public override void OnUpdateSelected(BaseEventData eventData)
        {
            if (onUpdateSelect != null)
                onUpdateSelect(gameObject, eventData);
        }
    }
}
