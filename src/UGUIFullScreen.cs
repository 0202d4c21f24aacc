/*
 * Sizes this object's RectTransform once in Start, also in edit mode. It uses the reference size
 * InitSize, widened or heightened so its aspect ratio matches the screen's.
 */
using UnityEngine;

namespace MonoEngine 
{ 
    [ExecuteInEditMode]
    public class UGUIFullScreen : MonoBehaviour
    {

        //游戏原始尺寸,根据游戏中所使用的UI参考尺寸
        public Vector2 InitSize = new Vector2(1280, 720);

        // Use this for initialization
        void Start()
        {
            //当前屏幕尺寸
            int screenWidth = Screen.width;
            int screenHeight = Screen.height;

            //初始宽高比
            int initW = (int)InitSize.x;
            int initH = (int)InitSize.y;

            float initRatio = (float)initW / initH;
            float curRatio = (float)screenWidth / screenHeight;

            //游戏原始尺寸与实际尺寸作比较
            if (initRatio < curRatio)
            {
                // On a wider screen the width grows and the height stays. At 2560x1080 the ratio
                // is about 2.370, so 1280x720 becomes 1706x720.
                initW = Mathf.FloorToInt(initH * curRatio);
            }
            else if (initRatio > curRatio)
            {
                // On a narrower screen the height grows instead. At 1080x1920 the ratio is 0.5625,
                // so the height becomes floor(1280 / 0.5625) = 2275.
                initH = Mathf.FloorToInt(initW / curRatio);
            }

            //设置Content的size
            RectTransform rect = transform as RectTransform;
            // Sizes only when this object has a RectTransform.
            if (rect != null)
            {
                rect.sizeDelta = new Vector2(initW, initH);
            }
        }
    }
}
