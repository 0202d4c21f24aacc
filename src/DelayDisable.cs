using UnityEngine;
using MonoEngine.Timers;

namespace MonoEngine 
{
    public class DelayDisable : MonoBehaviour
    {
        private vp_Timer.Handle _timer = new vp_Timer.Handle();

        // Use this for initialization
        void Awake()
        {

        }

        // Use this for initialization
        void Start()
        {

        }

        void OnEnable()
        {
            // Hides the object three seconds after each enable; the earlier countdown is
            // cancelled, so re-enabling it restarts the countdown.
            _timer.Cancel();
            vp_Timer.In(3, () => {
                gameObject.SetActive(false);
            }, _timer);
        }
    }
}
