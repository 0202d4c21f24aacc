/*
 * Tracks the handlers a caller has attached to seven EasyTouch gesture events through this object,
 * with one list per event. Each registration method either attaches a handler and records it, or
 * detaches it and forgets it. This keeps the lists matched to what this object added. TouchActive
 * walks the lists to detach or reattach everything at once without forgetting any handler, and
 * Destroy detaches everything and empties the lists. The EasyTouch events are static, so a handler
 * stays attached until it is removed here.
 */
using UnityEngine;
using System.Collections.Generic;
using EasyToucher;
namespace MonoEngine
{
    public class TouchController : ITouch
    {
        //简单的点击Down事件
        public void SimpleTap(EasyTouch.SimpleTapHandler _touch, bool isRegister)
        {
            // Registering a handler that is already listed does nothing, so it is never attached
            // to On_SimpleTap twice. Unregistering one that is not listed is ignored.
            // List.Contains compares delegates by value, so a new delegate made from the same
            // method and target counts as the same handler.
            if (isRegister)
            {
                if (!this._simpletaplist.Contains(_touch))
                {
                    // The subscription and the list entry change together, because the list is
                    // what TouchActive and Destroy later walk.
                    EasyTouch.On_SimpleTap += _touch;
                    _simpletaplist.Add(_touch);
                }
            }
            else
            {
                // Removal happens only for handlers in the list, so a handler attached to
                // EasyTouch by other code is left alone.
                if (this._simpletaplist.Contains(_touch))
                {
                    EasyTouch.On_SimpleTap -= _touch;
                    this._simpletaplist.Remove(_touch);
                }
            }
        }
        //长按Down事件
        public void LongTapStart(EasyTouch.LongTapStartHandler _touch, bool isRegister)
        {
            // Follows the same add-once, remove-if-known rule, applied to On_LongTapStart and its
            // list. Registering while TouchActive(false) is in effect still attaches the handler
            // at once, because no paused state is kept.
            if (isRegister)
            {
                if (!this._longtapstartlist.Contains(_touch))
                {
                    EasyTouch.On_LongTapStart += _touch;
                    this._longtapstartlist.Add(_touch);
                }
            }
            else
            {
                if (this._longtapstartlist.Contains(_touch))
                {
                    EasyTouch.On_LongTapStart -= _touch;
                    this._longtapstartlist.Remove(_touch);
                }
            }
        }

        //长按事件
        public void LongTap(EasyTouch.LongTapHandler _touch, bool isRegister)
        {
            // Follows the same rule for On_LongTap. This is the event between start and end, and
            // it has its own list.
            if (isRegister)
            {
                if (!this._longtaplist.Contains(_touch))
                {
                    EasyTouch.On_LongTap += _touch;
                    this._longtaplist.Add(_touch);
                }
            }
            else
            {
                if (this._longtaplist.Contains(_touch))
                {
                    EasyTouch.On_LongTap -= _touch;
                    this._longtaplist.Remove(_touch);
                }
            }
        }
        //长按Up事件
        public void LongTapEnd(EasyTouch.LongTapEndHandler _touch, bool isRegister)
        {
            // Follows the same rule for On_LongTapEnd, the release that closes a long tap.
            if (isRegister)
            {
                if (!this._longtapendlist.Contains(_touch))
                {
                    EasyTouch.On_LongTapEnd += _touch;
                    this._longtapendlist.Add(_touch);
                }
            }
            else
            {
                if (this._longtapendlist.Contains(_touch))
                {
                    EasyTouch.On_LongTapEnd -= _touch;
                    this._longtapendlist.Remove(_touch);
                }
            }
        }

        public void DragStart(EasyTouch.DragStartHandler _touch, bool isRegister)
        {
            // Follows the same rule for On_DragStart. A handler counts as present when an equal
            // delegate is in the list.
            if (isRegister)
            {
                if (!this._dragstartlist.Contains(_touch))
                {
                    EasyTouch.On_DragStart += _touch;
                    this._dragstartlist.Add(_touch);
                }
            }
            else
            {
                if (this._dragstartlist.Contains(_touch))
                {
                    EasyTouch.On_DragStart -= _touch;
                    this._dragstartlist.Remove(_touch);
                }
            }
        }

        public void Drag(EasyTouch.DragHandler _touch, bool isRegister)
        {
            // Follows the same rule for On_Drag and its list.
            if (isRegister)
            {
                if (!this._draglist.Contains(_touch))
                {
                    EasyTouch.On_Drag += _touch;
                    this._draglist.Add(_touch);
                }
            }
            else
            {
                if (this._draglist.Contains(_touch))
                {
                    EasyTouch.On_Drag -= _touch;
                    this._draglist.Remove(_touch);
                }
            }
        }

        public void DragEnd(EasyTouch.DragEndHandler _touch, bool isRegister)
        {
            // Follows the same rule for On_DragEnd, the last of the seven events handled here.
            if (isRegister)
            {
                if (!this._dragendlist.Contains(_touch))
                {
                    EasyTouch.On_DragEnd += _touch;
                    this._dragendlist.Add(_touch);
                }
            }
            else
            {
                if (this._dragendlist.Contains(_touch))
                {
                    EasyTouch.On_DragEnd -= _touch;
                    this._dragendlist.Remove(_touch);
                }
            }
        }

        /// <summary>
        /// Each list holds every handler at most once. The lists are the only record that
        /// TouchActive and Destroy act on, and Destroy is the only place where they are emptied all
        /// at once.
        /// </summary>
        private List<EasyTouch.DragStartHandler> _dragstartlist = new List<EasyTouch.DragStartHandler>();
        private List<EasyTouch.DragEndHandler> _dragendlist = new List<EasyTouch.DragEndHandler>();
        private List<EasyTouch.DragHandler> _draglist = new List<EasyTouch.DragHandler>();
        private List<EasyTouch.LongTapEndHandler> _longtapendlist = new List<EasyTouch.LongTapEndHandler>();
        private List<EasyTouch.LongTapHandler> _longtaplist = new List<EasyTouch.LongTapHandler>();
        private List<EasyTouch.LongTapStartHandler> _longtapstartlist = new List<EasyTouch.LongTapStartHandler>();
        private List<EasyTouch.SimpleTapHandler> _simpletaplist = new List<EasyTouch.SimpleTapHandler>();



        //控制触发事件
        public bool TouchActive(bool isActive)
        {
            // Every kind of handler is switched.
            if (isActive)
            {
                // Each handler is taken off before it is added, so calling this with true twice
                // still attaches it once.
                foreach (EasyTouch.SimpleTapHandler _touch in this._simpletaplist)
                {
                    // For example, if handler h is registered and paused, -= does nothing and +=
                    // reattaches h. If h is already attached, -= then += still leaves one copy.
                    EasyTouch.On_SimpleTap -= _touch;
                    EasyTouch.On_SimpleTap += _touch;
                }

                foreach (EasyTouch.LongTapStartHandler _touch in this._longtapstartlist)
                {
                    EasyTouch.On_LongTapStart -= _touch;
                    EasyTouch.On_LongTapStart += _touch;
                }

                foreach (EasyTouch.LongTapHandler _touch in this._longtaplist)
                {
                    EasyTouch.On_LongTap -= _touch;
                    EasyTouch.On_LongTap += _touch;
                }

                foreach (EasyTouch.LongTapEndHandler _touch in this._longtapendlist)
                {
                    EasyTouch.On_LongTapEnd -= _touch;
                    EasyTouch.On_LongTapEnd += _touch;
                }

                foreach (EasyTouch.DragStartHandler _touch in this._dragstartlist)
                {
                    EasyTouch.On_DragStart -= _touch;
                    EasyTouch.On_DragStart += _touch;
                }

                foreach (EasyTouch.DragHandler _touch in this._draglist)
                {
                    EasyTouch.On_Drag -= _touch;
                    EasyTouch.On_Drag += _touch;
                }

                foreach (EasyTouch.DragEndHandler _touch in this._dragendlist)
                {
                    EasyTouch.On_DragEnd -= _touch;
                    EasyTouch.On_DragEnd += _touch;
                }

                // The log line is written even when every list is empty.
                Debug.Log("开启所有触摸消息");
            }
            else
            {
                // Pausing only detaches handlers. The lists stay intact, so a later call with true
                // can restore the same handlers.
                foreach (EasyTouch.SimpleTapHandler _touch in this._simpletaplist)
                    EasyTouch.On_SimpleTap -= _touch;

                foreach (EasyTouch.LongTapStartHandler _touch in this._longtapstartlist)
                    EasyTouch.On_LongTapStart -= _touch;

                foreach (EasyTouch.LongTapHandler _touch in this._longtaplist)
                    EasyTouch.On_LongTap -= _touch;

                foreach (EasyTouch.LongTapEndHandler _touch in this._longtapendlist)
                    EasyTouch.On_LongTapEnd -= _touch;

                foreach (EasyTouch.DragStartHandler _touch in this._dragstartlist)
                    EasyTouch.On_DragStart -= _touch;

                foreach (EasyTouch.DragHandler _touch in this._draglist)
                    EasyTouch.On_Drag -= _touch;

                foreach (EasyTouch.DragEndHandler _touch in this._dragendlist)
                    EasyTouch.On_DragEnd -= _touch;

                // This is reached on every false call, whether or not anything was attached.
                Debug.Log("暂停所有触摸消息");
            }

            // The result is the argument passed in. Nothing here checks whether any handler was
            // actually attached or detached.
            return isActive;
        }

        /// <summary>
        /// Every kind of handler is detached and its list cleared.
        /// </summary>
        public void Destroy()
        {
            //清除触摸事件
            foreach (EasyTouch.SimpleTapHandler _touch in this._simpletaplist)
                EasyTouch.On_SimpleTap -= _touch;

            // Every event is detached before any list is cleared, because each loop enumerates its
            // list and clearing a list during enumeration would throw.
            foreach (EasyTouch.LongTapStartHandler _touch in this._longtapstartlist)
                EasyTouch.On_LongTapStart -= _touch;

            foreach (EasyTouch.LongTapHandler _touch in this._longtaplist)
                EasyTouch.On_LongTap -= _touch;

            foreach (EasyTouch.LongTapEndHandler _touch in this._longtapendlist)
                EasyTouch.On_LongTapEnd -= _touch;

            foreach (EasyTouch.DragStartHandler _touch in this._dragstartlist)
                EasyTouch.On_DragStart -= _touch;

            foreach (EasyTouch.DragHandler _touch in this._draglist)
                EasyTouch.On_Drag -= _touch;

            foreach (EasyTouch.DragEndHandler _touch in this._dragendlist)
                EasyTouch.On_DragEnd -= _touch;

            // After clearing, the object can be reused: new registrations start from empty, and
            // TouchActive(true) would reattach nothing.
            this._simpletaplist.Clear();
            this._longtapstartlist.Clear();
            this._longtaplist.Clear();
            this._longtapendlist.Clear();
            this._dragstartlist.Clear();
            this._draglist.Clear();
            this._dragendlist.Clear();
        }
    }
}
