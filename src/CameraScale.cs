using UnityEngine;

namespace MonoEngine {
    [ExecuteInEditMode]
    public class CameraScale : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {

            int x = 1280;
            int y = 720;
            int z;

            // Screens narrower than 16:9 get an effective height scaled from a width of 1280. For
            // example, 1280x960 gives z = 960, so k = 960/720 ≈ 1.33.
            if (System.Convert.ToSingle(Screen.height) / Screen.width > System.Convert.ToSingle(y) / x)
                z = Mathf.RoundToInt(System.Convert.ToSingle(x) / Screen.width * Screen.height);
            else
                z = y;

            Camera camera = gameObject.GetComponent<Camera>();
            float k = System.Convert.ToSingle(z / 720f);
            // Multiplies the current value and runs in edit mode, so each Start widens the field
            // of view again.
            camera.fieldOfView *= k;
        }
    }
}
