// Stand-in for EasyTouch (EasyToucher): the gesture events that the scripts subscribe to, raised when
// the host reports a gesture, and the rectTransform() helper on Transform.
using UnityEngine;

namespace EasyToucher
{
    public class Gesture { }

    public class EasyTouch
    {
        public delegate void SimpleTapHandler(Gesture gesture);
        public delegate void LongTapStartHandler(Gesture gesture);
        public delegate void LongTapHandler(Gesture gesture);
        public delegate void LongTapEndHandler(Gesture gesture);
        public delegate void DragStartHandler(Gesture gesture);
        public delegate void DragHandler(Gesture gesture);
        public delegate void DragEndHandler(Gesture gesture);

        public static event SimpleTapHandler On_SimpleTap;
        public static event LongTapStartHandler On_LongTapStart;
        public static event LongTapHandler On_LongTap;
        public static event LongTapEndHandler On_LongTapEnd;
        public static event DragStartHandler On_DragStart;
        public static event DragHandler On_Drag;
        public static event DragEndHandler On_DragEnd;

        internal static void Raise(string eventName, Gesture gesture)
        {
            System.Delegate handlers = (System.Delegate)typeof(EasyTouch).GetField(eventName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
            if (handlers != null) handlers.DynamicInvoke(gesture);
        }
    }

    public static class TransformExtension
    {
        public static RectTransform rectTransform(this Transform transform)
        {
            return transform as RectTransform;
        }
    }
}
