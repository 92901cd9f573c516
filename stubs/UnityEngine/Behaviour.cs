// Stands in for Unity's Behaviour: a component that can be enabled and disabled, and the life-cycle messages it gets:
// Awake once when its object is first active, OnEnable/OnDisable as it becomes active-and-enabled or stops being so,
// OnDestroy when destroyed (if it was ever awake).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool awake;       // Awake has run
        internal bool enabledNow;  // OnEnable has run and OnDisable not since
        internal bool started;     // Start has run (the frame driver runs it)
        private bool tornDown;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (!awake || destroyed || GameObject.quiet > 0 || !gameObject.activeInHierarchy)
                {
                    return;
                }
                if (value && !enabledNow)
                {
                    enabledNow = true;
                    Messages.Send(this, "OnEnable");
                }
                else if (!value && enabledNow)
                {
                    enabledNow = false;
                    Messages.Send(this, "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled => m_Enabled && !destroyed && gameObject != null && gameObject.activeInHierarchy;

        internal void Activate()
        {
            if (!awake)
            {
                awake = true;
                Messages.Send(this, "Awake");
                if (destroyed || !gameObject.activeInHierarchy)
                {
                    return;
                }
            }
            if (m_Enabled && !enabledNow)
            {
                enabledNow = true;
                Messages.Send(this, "OnEnable");
            }
        }

        internal void Deactivate()
        {
            if (enabledNow)
            {
                enabledNow = false;
                Messages.Send(this, "OnDisable");
            }
            if (this is MonoBehaviour mb)
            {
                Coroutine.StopAll(mb);
            }
        }

        internal void Teardown()
        {
            if (tornDown)
            {
                return;
            }
            tornDown = true;
            Deactivate();
            if (awake)
            {
                Messages.Send(this, "OnDestroy");
            }
            if (this is MonoBehaviour mb)
            {
                Coroutine.StopAll(mb);
                mb.CancelInvoke();
            }
        }
    }
}
