using EasyToucher;

namespace MonoEngine
{
    public interface ITouch
    {
        void SimpleTap(EasyTouch.SimpleTapHandler _touch, bool isRegister);
        void LongTapStart(EasyTouch.LongTapStartHandler _touch, bool isRegister);
        void LongTap(EasyTouch.LongTapHandler _touch, bool isRegister);
        void LongTapEnd(EasyTouch.LongTapEndHandler _touch, bool isRegister);
        void DragStart(EasyTouch.DragStartHandler _touch, bool isRegister);
        void Drag(EasyTouch.DragHandler _touch, bool isRegister);
        void DragEnd(EasyTouch.DragEndHandler _touch, bool isRegister);
        bool TouchActive(bool isActive);
        void Destroy();
    }
}
