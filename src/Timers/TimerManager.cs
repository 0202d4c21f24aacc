using System;

namespace MonoEngine.Timers
{
    /// <summary>
    /// Periodic calls on the engine's frames, built on vp_Timer.
    /// </summary>
    public static class TimerManager
    {
        /// <summary>
        /// Calls the callback first after firstMs milliseconds of game time, then every periodMs.
        /// </summary>
        public static void AddTimer(int firstMs, int periodMs, Action callback)
        {
            vp_Timer.In(firstMs / 1000f, () => {
                callback();
                AddTimer(periodMs, periodMs, callback);
            });
        }
    }
}
