/*
 * Moves a UI RectTransform with the pointer and reports click, long-press and press events to
 * subscribers. OnPointerDown must come first: it works out the screen-space clamp bounds from the
 * element's size and scale (relative to the whole screen or to the parent), resets the drag flag
 * and starts the long-press timer. OnDrag then shifts the element by the pointer delta inside
 * those bounds and marks it as dragged. Update raises OnLongPress once per press when the pointer
 * stays down long enough without a drag, and raises OnPressUpdate every frame while the drag flag
 * is set. A click is only reported if there was no drag and no long press.
 */
using EasyToucher;
using UnityEngine;
using UnityEngine.EventSystems;

namespace MonoEngine
{
    /// <summary>
    /// Screen-space clamp limits for the element's pivot, recomputed on each pointer down.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class UItemDrag : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler, IPointerClickHandler, IPointerExitHandler
    {
        private RectTransform thisTran;
        private Vector2 screenSize;
        private Vector2 parentSize;
        private Vector2 imageSize;
        private Vector2 imageScale;
        private Vector2 screenPos;
        private float criticalXValue;
        private float criticalYValue;
        private float criticalXMinValue;
        private float criticalYMinValue;

        /// <summary>
        /// Found in Awake through the "UICamera" tag; used to convert between world and screen
        /// space while dragging.
        /// </summary>
        public Camera UICamera;
        /// <summary>
        /// When false, pointer down, up, click, drag and Update all return early.
        /// </summary>
        public bool IsActive = true;
        /// <summary>
        /// Set by OnDrag and cleared only on the next OnPointerDown, so it stays true after release
        /// until the next press.
        /// </summary>
        public bool IsDrag;
        public bool IsActiveDrag = true;
        public RectTransform RectTr;

        public event System.Action<GameObject> OnClick;
        public event System.Action<GameObject> OnLongPress;
        public event System.Action<GameObject> OnPressStart;
        public event System.Action<GameObject> OnPressUpdate;
        public event System.Action<GameObject, PointerEventData> OnPressOver;


        /// <summary>
        /// Time.time of the last pointer down, which the long-press check in Update compares
        /// against.
        /// </summary>
        private float _timePressStarted;
        [Tooltip("How long must pointer be down on this object to trigger a long press")]
        public float DurationThreshold = 1.0f;

        /// <summary>
        /// Cleared by pointer up or pointer exit, so a long press needs the pointer to stay down
        /// and over the element.
        /// </summary>
        bool _isPointerDown = false;
        bool _longPressTriggered = false;

        /// <summary>
        /// Chooses whether drag limits come from the full screen or from the parent's rectangle.
        /// </summary>
        public SizeRoot sizeRoot = SizeRoot.ScreenSize;
        public enum SizeRoot
        {
            ScreenSize,
            ParentSize,
        }
        /// <summary>
        /// Needs an object tagged "UICamera" with a Camera; imageSize is read only here, so later
        /// size changes do not affect the bounds.
        /// </summary>
        protected virtual void Awake()
        {
            UICamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
            thisTran = gameObject.GetComponent<RectTransform>();
            RectTr = thisTran;
            imageSize = thisTran.sizeDelta;
        }
        /// <summary>
        /// While dragging, the long-press check is skipped and OnPressUpdate fires every frame
        /// instead.
        /// </summary>
        void Update()
        {
            if (!IsActive)
                return;

            if (IsDrag)
            {
                if (OnPressUpdate != null)
                    OnPressUpdate(gameObject);
            }
            else
            {
                if (_isPointerDown && !_longPressTriggered)
                {
                    // Example: pressed at 3.0 s with the default threshold of 1.0 s, it fires on
                    // the first frame after 4.0 s, once only, because of the flag.
                    if (Time.time - _timePressStarted > DurationThreshold)
                    {
                        _longPressTriggered = true;
                        if (OnLongPress != null)
                            OnLongPress(gameObject);
                    }
                }
            }
        }

        private Vector2 parentPos;
        /// <summary>
        /// A release after a drag or after a long press produces no click.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive)
                return;
            if (IsDrag)
                return;

            if (_longPressTriggered)
                return;

            if (OnClick != null)
            {
                OnClick(gameObject);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!IsActive)
                return;
            // Scale is read on every press, so the bounds follow scale changes between presses.
            imageScale = transform.localScale;

            screenSize = new Vector2(Screen.width, Screen.height);
            // Example with the screen: a 200×100 image at scale 1 on a 1920-wide screen keeps x in
            // 100..1820, so half the image always stays on screen.
            switch (sizeRoot)
            {
                case SizeRoot.ScreenSize:
                    parentPos = Vector2.zero;
                    criticalXMinValue = imageSize.x * imageScale.x * 0.5f;
                    criticalYMinValue = imageSize.y * imageScale.y * 0.5f;
                    criticalXValue = screenSize.x - criticalXMinValue;
                    criticalYValue = screenSize.y - criticalYMinValue;
                    break;
                case SizeRoot.ParentSize:
                    parentSize = transform.parent.rectTransform().sizeDelta;
                    parentPos = transform.parent.rectTransform().anchoredPosition;
                    // Example with the parent: screen 1920, parent 800 wide at anchored x 0, image
                    // 200 gives x limits (1920−800+200)/2 = 660 and (1920+800−200)/2 = 1260.
                    criticalXMinValue = (screenSize.x - parentSize.x + imageSize.x * imageScale.x) * 0.5f + parentPos.x;
                    criticalYMinValue = (screenSize.y - parentSize.y + imageSize.y * imageScale.y) * 0.5f + parentPos.y;
                    criticalXValue = (screenSize.x + parentSize.x - imageSize.x * imageScale.x) * 0.5f + parentPos.x;
                    criticalYValue = (screenSize.y + parentSize.y - imageSize.y * imageScale.y) * 0.5f + parentPos.y;
                    Debug.Log(criticalXMinValue + " " + criticalYMinValue + " " + criticalXValue + " " + criticalYValue);
                    break;
            }

            if (OnPressStart != null)
                OnPressStart(gameObject);
            // Clears any earlier drag so this press can count as a click or a long press.
            IsDrag = false;

            _timePressStarted = Time.time;
            _isPointerDown = true;
            _longPressTriggered = false;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!IsActive)
                return;
            if (!IsActiveDrag)
                return;
            // Works in screen space: it converts the current position, adds the pointer delta,
            // clamps and converts back.
            screenPos = UICamera.WorldToScreenPoint(thisTran.position);
            screenPos += eventData.delta;
            screenPos = new Vector2(Mathf.Clamp(screenPos.x, criticalXMinValue, criticalXValue), Mathf.Clamp(screenPos.y, criticalYMinValue, criticalYValue));
            thisTran.position = UICamera.ScreenToWorldPoint(screenPos);
            // Resets the anchored z to 0, because the screen-to-world conversion can leave the
            // element off its canvas plane.
            thisTran.anchoredPosition3D = new Vector3(thisTran.anchoredPosition3D.x, thisTran.anchoredPosition3D.y, 0);

            // From here on, the click and long press for this press are suppressed.
            IsDrag = true;
        }
        public void OnPointerUp(PointerEventData eventData)
        {
            if (!IsActive)
                return;
            _isPointerDown = false;
            if (OnPressOver != null)
                OnPressOver(gameObject, eventData);
        }
        /// <summary>
        /// Stops long-press timing when the pointer leaves; this runs even when IsActive is false.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            _isPointerDown = false;
        }
    }
}
