/*
 * Follows the same dispatch pattern as EventTriggerListener, but each delegate receives this
 * listener component rather than its GameObject. Begin-drag and end-drag are routed as well. Get
 * finds or adds the component, and callers attach handlers to the public fields; any field left
 * null makes its event a no-op. The overridden methods do not call the EventTrigger base versions,
 * so trigger-list entries for those event types are not run.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 事件派发
/// </summary>
namespace MonoEngine
{
    public class UIEventListener : EventTrigger
    {
        /// <summary>
        /// The default null for eventData lets code that invokes a handler directly omit the event
        /// argument. The callbacks below pass on the data they receive.
        /// </summary>
        public delegate void PointerDelegate(UIEventListener go, PointerEventData eventData = null);

        public delegate void BaseDelegate(UIEventListener go, BaseEventData eventData = null);

        public PointerDelegate onClick; //鼠标按下弹起触发，对应事件内部点击、长按
        public PointerDelegate onMorePointClick; //鼠标按下弹起触发，对应事件内部点击、长按
        public PointerDelegate onEnter; //鼠标进来触发
        public PointerDelegate onExit; //鼠标离开触发
        public PointerDelegate onDown; //鼠标按下触发
        public PointerDelegate onUp; //鼠标弹起触发
        public PointerDelegate onStartDrag; //拖曳开始      
        public PointerDelegate onDrag; //拖曳       
        public PointerDelegate onEndDrag; //拖曳结束
        public BaseDelegate onSelect; //选中的时候触发
        public BaseDelegate onUpdateSelect; //更新选择

        /// <summary>
        /// This class does not derive from EventTriggerListener, so one object can carry both
        /// components, each dispatching to its own fields.
        /// </summary>
        public static UIEventListener Get(GameObject go)
        {
            UIEventListener listener = go.GetComponent<UIEventListener>();
            if (listener == null) listener = go.AddComponent<UIEventListener>();
            return listener;
        }

        public static UIEventListener Get(Transform tr)
        {
            UIEventListener listener = tr.GetComponent<UIEventListener>();
            if (listener == null) listener = tr.gameObject.AddComponent<UIEventListener>();
            return listener;
        }

        //鼠标单击 - Click
        public override void OnPointerClick(PointerEventData eventData)
        {
            // As in EventTriggerListener, the single-touch check gates only onClick.
            // onMorePointClick runs for every click, including multi-touch ones.
            if (onClick != null && Input.touchCount <= 1)
                onClick(this, eventData);
            if (onMorePointClick != null)
                onMorePointClick(this, eventData);
        }

        //鼠标按下
        public override void OnPointerDown(PointerEventData eventData)
        {
            if (onDown != null)
                onDown(this, eventData);
        }

        //鼠标弹起
        public override void OnPointerUp(PointerEventData eventData)
        {
            if (onUp != null)
                onUp(this, eventData);
        }

        //鼠标进入
        public override void OnPointerEnter(PointerEventData eventData)
        {
            if (onEnter != null)
                onEnter(this, eventData);
        }

        //鼠标退出
        public override void OnPointerExit(PointerEventData eventData)
        {
            if (onExit != null)
                onExit(this, eventData);
        }

        //拖曳开始     
        public override void OnBeginDrag(PointerEventData eventData)
        {
            // Begin and end drag bracket the OnDrag calls, so handlers here can set up drag state
            // that onEndDrag clears.
            if (onStartDrag != null)
                onStartDrag(this, eventData);
        }

        //拖曳
        public override void OnDrag(PointerEventData eventData)
        {
            if (onDrag != null)
                onDrag(this, eventData);
        }

        //拖曳结束
        public override void OnEndDrag(PointerEventData eventData)
        {
            if (onEndDrag != null)
                onEndDrag(this, eventData);
        }

        //选中时
        public override void OnSelect(BaseEventData eventData)
        {
            if (onSelect != null)
                onSelect(this, eventData);
        }

        //更新选中
        public override void OnUpdateSelected(BaseEventData eventData)
        {
            if (onUpdateSelect != null)
                onUpdateSelect(this, eventData);
        }
    }
}
