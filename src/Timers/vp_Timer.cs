using System;
using System.Collections.Generic;
using UnityEngine;

namespace MonoEngine.Timers
{
    /// <summary>
    /// Calls a callback once, on the first frame at least the delay in seconds of game time later.
    /// The timers live on a hidden object of their own, whose Update the engine calls each frame.
    /// </summary>
    public class vp_Timer : MonoBehaviour
    {
        private static vp_Timer _instance;
        private readonly List<Event> _events = new List<Event>();

        /// <summary>
        /// Bound to the last call it was passed to; Cancel stops that call if it has not run.
        /// </summary>
        public class Handle
        {
            internal Event Event;

            public void Cancel()
            {
                if (Event != null)
                    Event.Cancelled = true;
            }
        }

        internal class Event
        {
            public float DueTime;
            public Action Callback;
            public bool Cancelled;
        }

        public static void In(float delay, Action callback, Handle timerHandle = null)
        {
            if (_instance == null)
                _instance = new GameObject("vp_Timer").AddComponent<vp_Timer>();
            Event e = new Event { DueTime = Time.time + delay, Callback = callback };
            if (timerHandle != null)
                timerHandle.Event = e;
            _instance._events.Add(e);
        }

        void Update()
        {
            foreach (Event e in _events.ToArray())
            {
                if (!e.Cancelled && Time.time < e.DueTime)
                    continue;
                _events.Remove(e);
                if (!e.Cancelled)
                    e.Callback();
            }
        }
    }
}
