// Stand-in for UnityEngine.EventSystems: EventSystem, pointer event data, handler interfaces and ExecuteEvents; a click on a GameObject goes through them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerMoveHandler : IEventSystemHandler { void OnPointerMove(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }

    public enum MoveDirection { Left, Up, Right, Down, None }
    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

    public abstract partial class AbstractEventData
    {
        protected bool m_Used;
        public virtual void Reset() { m_Used = false; }
        public virtual void Use() { m_Used = true; }
        public virtual bool used => m_Used;
    }
    public partial class BaseEventData : AbstractEventData
    {
        readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
        /// <summary>
        /// Always null in this stub; Unity returns the event system's current input module.
        /// </summary>
        public BaseInputModule currentInputModule => null;
        public GameObject selectedObject { get => m_EventSystem?.currentSelectedGameObject; set => m_EventSystem?.SetSelectedGameObject(value, this); }
    }
    public partial class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 moveVector { get; set; }
        public MoveDirection moveDir { get; set; }
    }

    public partial struct RaycastResult
    {
        GameObject m_GameObject;
        public GameObject gameObject { get => m_GameObject; set => m_GameObject = value; }
        public BaseRaycaster module;
        public float distance, index;
        public int depth, sortingLayer, sortingOrder, displayIndex;
        public Vector3 worldPosition, worldNormal;
        public Vector2 screenPosition;
        public bool isValid => module != null && gameObject != null;
        public void Clear() { this = default; }
    }

    public partial class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public enum FramePressState { Pressed, Released, PressedAndReleased, NotChanged }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public GameObject pointerEnter { get; set; }
        public GameObject lastPress { get; private set; }
        GameObject m_Press;
        public GameObject pointerPress { get => m_Press; set { if (m_Press != value) { lastPress = m_Press; m_Press = value; } } }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public GameObject pointerClick { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public List<GameObject> hovered = new List<GameObject>();
        public bool eligibleForClick { get; set; }
        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; }
        public Vector2 scrollDelta { get; set; }
        public bool useDragThreshold { get; set; } = true;
        public bool dragging { get; set; }
        public InputButton button { get; set; }
        public float pressure { get; set; } = 1f;
        /// <summary>
        /// Both cameras are always null in this stub; Unity returns the event camera of the
        /// raycaster that produced the enter or press raycast.
        /// </summary>
        public Camera enterEventCamera => null;
        public Camera pressEventCamera => null;
        public bool IsPointerMoving() => delta.sqrMagnitude > 0f;
        public bool IsScrolling() => scrollDelta.sqrMagnitude > 0f;
    }

    public abstract partial class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
        public bool IsDestroyed() => this == null;
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnRectTransformDimensionsChange() { }
        protected virtual void OnTransformParentChanged() { }
        protected virtual void OnValidate() { }
        protected virtual void Reset() { }
    }

    public abstract partial class BaseRaycaster : UIBehaviour
    {
        public virtual Camera eventCamera => null;
        public virtual int sortOrderPriority => int.MinValue;
        public virtual int renderOrderPriority => int.MinValue;
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }
    public partial class PhysicsRaycaster : BaseRaycaster { public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { } }
    public partial class Physics2DRaycaster : PhysicsRaycaster { }
    public abstract partial class BaseInputModule : UIBehaviour { public virtual void Process() { } }
    public abstract partial class PointerInputModule : BaseInputModule { }
    public partial class StandaloneInputModule : PointerInputModule { }

    public partial class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        GameObject m_Selected;
        bool m_Selecting;
        /// <summary>The scene's event system; one is made when the scene has none, as every UI scene holds one.</summary>
        public static EventSystem current
        {
            get
            {
                s_Systems.RemoveAll(s => !Alive(s));
                var e = s_Systems.FirstOrDefault(s => s.isActiveAndEnabled);
                // When no active and enabled EventSystem exists, this stub makes a new GameObject
                // with one and returns it; Unity returns null in that case.
                if (e == null) e = new GameObject("EventSystem").AddComponent<EventSystem>();
                return e;
            }
            set { if (value != null) { s_Systems.Remove(value); s_Systems.Insert(0, value); } }
        }
        protected override void OnEnable() { if (!s_Systems.Contains(this)) s_Systems.Add(this); }
        protected override void OnDisable() { s_Systems.Remove(this); }
        public GameObject firstSelectedGameObject { get; set; }
        public GameObject currentSelectedGameObject => Alive(m_Selected) ? m_Selected : null;
        public GameObject lastSelectedGameObject { get; private set; }
        public bool sendNavigationEvents { get; set; } = true;
        public int pixelDragThreshold { get; set; } = 10;
        public bool alreadySelecting => m_Selecting;
        public bool isFocused => true;
        public BaseInputModule currentInputModule => null;
        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // A nested selection during a select or deselect callback is dropped silently in this
            // stub; Unity logs an error and then returns.
            if (m_Selecting) return;
            if (selected == m_Selected) return;
            m_Selecting = true;
            try
            {
                ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.deselectHandler);
                lastSelectedGameObject = m_Selected;
                m_Selected = selected;
                ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.selectHandler);
            }
            finally { m_Selecting = false; }
        }
        /// <summary>
        /// Both overloads always return false in this stub; Unity reports whether the pointer's
        /// last raycast hit an object.
        /// </summary>
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;
        /// <summary>
        /// No raycaster is queried in this stub, so the list always ends up empty; Unity fills and
        /// sorts it with hits from every active raycaster.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { raycastResults.Clear(); }
        public void UpdateModules() { }
    }

    /// <summary>Calls handler interfaces on a GameObject's active and enabled components.</summary>
    public static partial class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        public static T ValidateEventData<T>(BaseEventData data) where T : class => data as T ?? throw new ArgumentException("Invalid type: " + typeof(T) + " passed to event expecting " + data?.GetType());

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerMoveHandler> pointerMoveHandler { get; } = (h, d) => h.OnPointerMove(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get; } = (h, d) => h.OnInitializePotentialDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IDropHandler> dropHandler { get; } = (h, d) => h.OnDrop(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IScrollHandler> scrollHandler { get; } = (h, d) => h.OnScroll(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IUpdateSelectedHandler> updateSelectedHandler { get; } = (h, d) => h.OnUpdateSelected(d);
        public static EventFunction<ISelectHandler> selectHandler { get; } = (h, d) => h.OnSelect(d);
        public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, d) => h.OnDeselect(d);
        public static EventFunction<IMoveHandler> moveHandler { get; } = (h, d) => h.OnMove(ValidateEventData<AxisEventData>(d));
        public static EventFunction<ISubmitHandler> submitHandler { get; } = (h, d) => h.OnSubmit(d);
        public static EventFunction<ICancelHandler> cancelHandler { get; } = (h, d) => h.OnCancel(d);

        static IEnumerable<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
            => go == null || !go.activeInHierarchy ? Enumerable.Empty<T>() : go.m_Components.Where(c => Object.Alive(c) && (!(c is Behaviour b) || b.isActiveAndEnabled)).OfType<T>();

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var hs = Handlers<T>(target).ToList();
            foreach (var h in hs)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Engine.Report(e); }
            }
            return hs.Count > 0;
        }
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
            return null;
        }
        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler => Handlers<T>(go).Any();
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            return null;
        }

        /// <summary>A pointer click on go, as the input module sends it: enter, down, up, click, exit. Nothing when go is inactive or a CanvasGroup above blocks raycasts.</summary>
        internal static bool Click(GameObject go)
        {
            if (!Object.Alive(go) || !go.activeInHierarchy) return false;
            for (var t = go.transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.blocksRaycasts) return false;
                if (g != null && g.enabled && g.ignoreParentGroups) break;
            }
            var es = EventSystem.current;
            var rr = new RaycastResult { gameObject = go, screenPosition = Input.mousePosition };
            var data = new PointerEventData(es)
            {
                position = Input.mousePosition, pressPosition = Input.mousePosition, button = PointerEventData.InputButton.Left, pointerId = -1,
                clickCount = 1, clickTime = Time.unscaledTime, eligibleForClick = true, pointerCurrentRaycast = rr, pointerPressRaycast = rr,
            };
            data.pointerEnter = go;
            for (var t = go.transform; t != null; t = t.parent) { data.hovered.Add(t.gameObject); Execute(t.gameObject, data, pointerEnterHandler); }
            var press = ExecuteHierarchy(go, data, pointerDownHandler);
            var clickHandler = GetEventHandler<IPointerClickHandler>(go);
            if (press == null) press = clickHandler;
            if (press == null && es.currentSelectedGameObject != null && GetEventHandler<ISelectHandler>(go) == null) es.SetSelectedGameObject(null, data);
            data.pointerPress = press; data.rawPointerPress = go;
            if (press != null) Execute(press, data, pointerUpHandler);
            bool clicked = false;
            if (press != null && press == clickHandler && data.eligibleForClick) { data.pointerClick = press; clicked = Execute(press, data, pointerClickHandler); }
            // Every hovered object gets pointer exit right after the click here, as though the
            // pointer left at once; Unity's input module keeps the pointer over the object and
            // sends exit only when it moves away.
            foreach (var h in data.hovered.ToArray()) Execute(h, data, pointerExitHandler);
            return press != null || clicked;
        }
    }

    public partial class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler, IScrollHandler, ISelectHandler, IDeselectHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable] public partial class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable] public partial class Entry { public EventTriggerType eventID = EventTriggerType.PointerClick; public TriggerEvent callback = new TriggerEvent(); }
        [SerializeField] List<Entry> m_Delegates = new List<Entry>();
        public List<Entry> triggers { get => m_Delegates; set => m_Delegates = value; }
        void Fire(EventTriggerType id, BaseEventData d) { foreach (var e in m_Delegates.ToArray()) if (e.eventID == id) e.callback?.Invoke(d); }
        public virtual void OnPointerEnter(PointerEventData d) => Fire(EventTriggerType.PointerEnter, d);
        public virtual void OnPointerExit(PointerEventData d) => Fire(EventTriggerType.PointerExit, d);
        public virtual void OnPointerDown(PointerEventData d) => Fire(EventTriggerType.PointerDown, d);
        public virtual void OnPointerUp(PointerEventData d) => Fire(EventTriggerType.PointerUp, d);
        public virtual void OnPointerClick(PointerEventData d) => Fire(EventTriggerType.PointerClick, d);
        public virtual void OnBeginDrag(PointerEventData d) => Fire(EventTriggerType.BeginDrag, d);
        public virtual void OnDrag(PointerEventData d) => Fire(EventTriggerType.Drag, d);
        public virtual void OnEndDrag(PointerEventData d) => Fire(EventTriggerType.EndDrag, d);
        public virtual void OnDrop(PointerEventData d) => Fire(EventTriggerType.Drop, d);
        public virtual void OnScroll(PointerEventData d) => Fire(EventTriggerType.Scroll, d);
        public virtual void OnSelect(BaseEventData d) => Fire(EventTriggerType.Select, d);
        public virtual void OnDeselect(BaseEventData d) => Fire(EventTriggerType.Deselect, d);
        public virtual void OnSubmit(BaseEventData d) => Fire(EventTriggerType.Submit, d);
        public virtual void OnCancel(BaseEventData d) => Fire(EventTriggerType.Cancel, d);
    }
}
