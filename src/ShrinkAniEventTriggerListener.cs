/*
 * Extends the listener with a press animation. When onClick is assigned, pointer down tweens the
 * object's scale to 95% over 0.25 seconds, and pointer up tweens it back to the scale recorded at
 * press. Both handlers first call their down or up delegate, then build an ObjectSizeChangeData
 * and pass it to ObjectSizeChange. ObjectSizeChange picks the target scale and starts a DOTween
 * scale tween. Clicks themselves are still dispatched by the inherited OnPointerClick.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace MonoEngine
{
    //点击时有缩小动画的事件派发
    public class ShrinkAniEventTriggerListener : EventTriggerListener
    {
        //按钮缩小动画数据类型
        public class ObjectSizeChangeData
        {
            public Transform itemRectTransform; //需要设置缩放的组件
            public bool isPress; //按下还是弹起
            public float changeSize;//缩放比
            public float times;//时间

            /// <summary>
            /// Only read when isPress is false. Vector3.zero, the constructor default, means the
            /// current scale is divided by changeSize instead.
            /// </summary>
            public Vector3 settingVector; //如果按钮弹起后不需要复原原来的缩放，可以设定一个值，不仅仅是缩放为原来比

            public ObjectSizeChangeData()
            {
                changeSize = 0.95f;
                times = 0.25f;
                settingVector = Vector3.zero;
            }
        }

        /// <summary>
        /// Static, so one value is shared by every instance of this component, and a press on any
        /// of them overwrites it.
        /// </summary>
        private static Vector3 BtnSize;

        /// <summary>
        /// Declared with new to hide the base Get. On an object that already has a plain
        /// EventTriggerListener, this adds the subclass beside it rather than returning the
        /// existing one.
        /// </summary>
        public static new ShrinkAniEventTriggerListener Get(GameObject go)
        {
            ShrinkAniEventTriggerListener listener = go.GetComponent<ShrinkAniEventTriggerListener>();
            if (listener == null) listener = go.AddComponent<ShrinkAniEventTriggerListener>();
            return listener;
        }

        public static new ShrinkAniEventTriggerListener Get(Transform tr)
        {
            ShrinkAniEventTriggerListener listener = tr.GetComponent<ShrinkAniEventTriggerListener>();
            if (listener == null) listener = tr.gameObject.AddComponent<ShrinkAniEventTriggerListener>();
            return listener;
        }

        //鼠标按下
        public override void OnPointerDown(PointerEventData eventData)
        {
            if (onDown != null)
                onDown(gameObject, eventData);

            //按下缩放
            if (onClick != null)
            {
                ObjectSizeChangeData ObjectSizeChangeDataModel = new ObjectSizeChangeData();
                ObjectSizeChangeDataModel.itemRectTransform = this.transform;
                ObjectSizeChangeDataModel.isPress = true;

                // Kept on every press, so release tweens back to the scale before the press. For
                // example, scale 2 shrinks to 1.9 and then returns to 2.
                BtnSize = this.transform.localScale;

                ObjectSizeChange(ObjectSizeChangeDataModel);
            }
        }

        //鼠标弹起
        public override void OnPointerUp(PointerEventData eventData)
        {
            if (onUp != null)
                onUp(gameObject, eventData);

            //弹起缩放
            if (onClick != null)
            {
                ObjectSizeChangeData ObjectSizeChangeDataModel = new ObjectSizeChangeData();
                ObjectSizeChangeDataModel.itemRectTransform = this.transform;
                ObjectSizeChangeDataModel.isPress = false;
                ObjectSizeChangeDataModel.settingVector = BtnSize;

                ObjectSizeChange(ObjectSizeChangeDataModel);
            }
        }

        //组件缩放动画
        public void ObjectSizeChange(ObjectSizeChangeData _ObjectSizeChangeData)
        {
            // Declared before assignment so the OnComplete lambda can reach the tween it is
            // attached to and kill it once the target scale is reached.
            Tweener NewTweener = null;

            Vector3 ChangeSize;

            // Worked example: at scale (1,1,1) a press targets (0.95,0.95,0.95). A release with
            // settingVector left at zero would target 0.95 / 0.95 = 1, but OnPointerUp passes
            // BtnSize instead.
            if (_ObjectSizeChangeData.isPress)
            {
                //按下显示缩小
                ChangeSize = _ObjectSizeChangeData.itemRectTransform.localScale * _ObjectSizeChangeData.changeSize;
            }
            else
            {
                if (_ObjectSizeChangeData.settingVector != Vector3.zero)
                    ChangeSize = _ObjectSizeChangeData.settingVector;
                else
                    ChangeSize = _ObjectSizeChangeData.itemRectTransform.localScale / _ObjectSizeChangeData.changeSize;
            }

            NewTweener = _ObjectSizeChangeData.itemRectTransform.DOScale(ChangeSize, _ObjectSizeChangeData.times).OnComplete(() =>
            {
                NewTweener.Kill();
            });
        }
    }
}
