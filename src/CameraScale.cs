using UnityEngine;

namespace MonoEngine {
    [ExecuteInEditMode]
    public class CameraScale : MonoBehaviour
    {
        // The camera's own field of view, kept at the first Start; saved with the scene.
        public float baseFieldOfView;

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
            float k = System.Convert.ToSingle(z) / y;
            // Scales the kept field of view, so a Start run again, as in edit mode, does not
            // widen it again.
            if (baseFieldOfView == 0) baseFieldOfView = camera.fieldOfView;
            camera.fieldOfView = baseFieldOfView * k;
        }
    }
}
