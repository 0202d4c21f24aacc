using UnityEngine;
using MonoEngine.Timers;

namespace MonoEngine 
{
    public class DelayDisable : MonoBehaviour
    {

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
            // Hides the object three seconds after each enable, so re-enabling it restarts the
            // countdown.
            vp_Timer.In(3, () => {
                gameObject.SetActive(false);
            });
        }
    }
}
