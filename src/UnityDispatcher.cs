/*
 * Turns Unity's message methods on one GameObject into public C# events, so other code can react
 * to input, physics, rendering and lifecycle callbacks without writing its own MonoBehaviour. Each
 * handler gets the dispatching GameObject as its first argument, so one handler can serve many
 * objects. An event is raised only when it has subscribers; otherwise the callback does nothing,
 * except OnRenderImage, which still copies the source image to the destination. Unity calls each
 * of these methods whenever it is defined, whether or not anything is subscribed, and many of them
 * only arrive under Unity's usual conditions, such as colliders for mouse and physics messages or
 * a camera for render messages.
 */
using UnityEngine;

namespace MonoEngine
{
/// <summary>
/// Subscribers are kept only by this component's events, so they are dropped when the component is
/// destroyed.
/// </summary>
public class UnityDispatcher : MonoBehaviour {
	/// <summary>
	/// Delegate shapes mirror Unity's message parameters, with the sender GameObject put in front.
	/// </summary>
	public delegate void TriggerHandler2D(GameObject go, Collider2D coll);
    public delegate void TriggerHandler(GameObject e,Collider other);
    public delegate void ControllerColliderHitHandler(GameObject e, ControllerColliderHit hit);
    public delegate void CollisionHandler(GameObject e, Collision c);

    public delegate void EventHandler(GameObject e);
    public delegate void OnGUI_(GameObject e);
    public delegate void RenderImageHandler(GameObject e,RenderTexture source, RenderTexture des);

    public delegate void LevelWasLoadedHandler(GameObject e, int level);
    public delegate void ApplicationStateHandler(GameObject e, bool state);

    public event EventHandler MouseEnter;
    /// <summary>
    /// Mouse messages need a Collider on this GameObject, as Unity requires for OnMouse callbacks.
    /// </summary>
    void OnMouseEnter() { if (MouseEnter != null) MouseEnter(gameObject); }

    public event EventHandler MouseOver;
    void OnMouseOver() { if (MouseOver != null) MouseOver(gameObject); }

    public event EventHandler MouseExit;
    void OnMouseExit() { if (MouseExit != null) MouseExit(gameObject); }

    public event EventHandler MouseDown;
    void OnMouseDown() { if (MouseDown != null) MouseDown(gameObject); }

    public event EventHandler MouseUp;
    void OnMouseUp() { if (MouseUp != null) MouseUp(gameObject); }

    public event EventHandler MouseDrag;
    void OnMouseDrag() { if (MouseDrag != null) MouseDrag(gameObject); }

    public event EventHandler BecameVisible;
    void OnBecameVisible() { if (BecameVisible != null) BecameVisible(gameObject); }
    public event EventHandler BecameInvisible;
    void OnBecameInvisible() { if (BecameInvisible != null) BecameInvisible(gameObject); }

    public event EventHandler Enable;
    /// <summary>
    /// OnEnable runs as soon as the component is added to an active object, so a handler subscribed
    /// after AddComponent misses that first call.
    /// </summary>
    void OnEnable() { if (Enable != null) Enable(gameObject); }

    public event EventHandler OnFixedUpdate;
    void FixedUpdate() { if (OnFixedUpdate != null) OnFixedUpdate(gameObject); }

    public event EventHandler Disable;
    void OnDisable() { if (Disable != null) Disable(gameObject); }

    public event EventHandler DestroyHanlder;
    void OnDestroy() { if (DestroyHanlder != null) DestroyHanlder(gameObject); }

    public event EventHandler PreRender;
    /// <summary>
    /// OnPreRender, OnPostRender and OnRenderImage reach this script only when it sits on a
    /// GameObject with a Camera.
    /// </summary>
    void OnPreRender() { if (PreRender != null) PreRender(gameObject); }

    public event EventHandler PostRender;
    void OnPostRender() { if (PostRender != null) PostRender(gameObject); }

    public event EventHandler RenderObject;
    void OnRenderObject() { if (RenderObject != null) RenderObject(gameObject); }

    public event ApplicationStateHandler ApplicationPause;
    void OnApplicationPause(bool pauseStatus) { if (ApplicationPause != null) ApplicationPause(gameObject, pauseStatus); }

    public event ApplicationStateHandler ApplicationFocus;
    void OnApplicationFocus(bool hasFocus) { if (ApplicationFocus != null) ApplicationFocus(gameObject, hasFocus); }

    public event EventHandler ApplicationQuit;
    void OnApplicationQuit() { if (ApplicationQuit != null) ApplicationQuit(gameObject); }

    public event EventHandler OnUpdate;
    void Update() { if (OnUpdate != null) OnUpdate(gameObject); }

    public event EventHandler OnLateUpdate;
    void LateUpdate() { if (OnLateUpdate != null) OnLateUpdate(gameObject); }

    public event EventHandler Ongui;
    void OnGUI() { if (Ongui != null) Ongui(gameObject); }

    public event TriggerHandler TriggerEnter;
    /// <summary>
    /// Trigger events need a collider marked as trigger on one of the two objects, plus a Rigidbody
    /// on one of them.
    /// </summary>
    void OnTriggerEnter(Collider other) { if (TriggerEnter != null) TriggerEnter(gameObject, other); }

    public event TriggerHandler TriggerExit;
    void OnTriggerExit(Collider other) { if (TriggerExit != null) TriggerExit(gameObject, other); }

    public event TriggerHandler TriggerStay;
    void OnTriggerStay(Collider other) { if (TriggerStay != null) TriggerStay(gameObject, other); }

    //charcontorl
    public event ControllerColliderHitHandler controllerColliderHit;
    /// <summary>
    /// Sent only when a CharacterController on this object hits something while moving.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit) { if (controllerColliderHit != null) controllerColliderHit(gameObject, hit); }

    //Collision
    public event CollisionHandler CollisionEnter;
    void OnCollisionEnter(Collision c) { if (CollisionEnter != null) CollisionEnter(gameObject, c); }

    public event CollisionHandler CollisionStay;
    void OnCollisionStay(Collision c) { if (CollisionStay != null) CollisionStay(gameObject, c); }

    public event CollisionHandler CollisionExit;
    void OnCollisionExit(Collision c) { if (CollisionExit != null) CollisionExit(gameObject, c); }


    public event RenderImageHandler RenderImage;
    /// <summary>
    /// Defining OnRenderImage makes Unity route the camera image through this method every frame.
    /// </summary>
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // A subscriber must write into the destination itself; without one, Blit passes the image
        // through unchanged.
        if (RenderImage != null)
            RenderImage(gameObject,source,destination);
        else
            Graphics.Blit(source, destination);
    }


    //Trigger

    public event TriggerHandler2D Trigger2DEnter;
    /// <summary>
    /// The 2D trigger messages need 2D colliders and a Rigidbody2D; 3D trigger messages are not
    /// raised for them.
    /// </summary>
    void OnTriggerEnter2D(Collider2D co) { if (Trigger2DEnter != null) Trigger2DEnter(gameObject, co); }

    public event TriggerHandler2D TriggerExit2D;
    void OnTriggerExit2D(Collider2D co) { if (TriggerExit2D != null) TriggerExit2D(gameObject, co); }

}
}
