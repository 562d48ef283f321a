using UnityEngine;

namespace AwesomeEngine.Gui.Components
{
    /// <summary>
    /// Base of everything on the GUI that the pointer can press: GuiManager turns the pointer into
    /// PressDown, Hold, PressUp and Click.
    /// </summary>
    public class GuiComponent : MonoBehaviour
    {
        public delegate void ButtonClickedHandler(GuiComponent sender);

        public event ButtonClickedHandler OnClicked;
        public event ButtonClickedHandler OnPressedUp;

        public Vector3 childrenSpacing;

        public bool IsDown { get; private set; }

        /// <summary>
        /// The colliders and sprites under it, put together.
        /// </summary>
        public Bounds Bounds
        {
            get
            {
                Bounds bounds = new Bounds(transform.position, Vector3.zero);
                foreach (BoxCollider box in GetComponentsInChildren<BoxCollider>()) bounds.Encapsulate(box.bounds);
                foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>()) bounds.Encapsulate(sprite.bounds);
                return bounds;
            }
        }

        private void Awake()
        {
            AwakeComponent();
        }

        private void Start()
        {
            StartComponent();
        }

        private void Update()
        {
            UpdateComponent();
        }

        protected virtual void AwakeComponent()
        {
        }

        protected virtual void StartComponent()
        {
        }

        protected virtual void UpdateComponent()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        /// <summary>
        /// Lays the children out childrenSpacing apart, when a spacing is set.
        /// </summary>
        public virtual void Refresh()
        {
            if (childrenSpacing == Vector3.zero) return;
            for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).localPosition = childrenSpacing * i;
        }

        public virtual void PressDown(Vector3 position)
        {
            IsDown = true;
        }

        /// <summary>
        /// The pointer position while this component is held.
        /// </summary>
        public virtual void Hold(Vector3 position)
        {
        }

        public virtual void PressUp(Vector3 position)
        {
            IsDown = false;
            if (OnPressedUp != null) OnPressedUp(this);
        }

        public virtual void Click()
        {
            if (OnClicked != null) OnClicked(this);
        }
    }
}
