// Part of the stand-in for the Unity engine: UnityEvents and UnityActions.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>The listener list shared by the event types; Invoke calls the listeners present when it starts.</summary>
    [System.Serializable]
    public abstract class UnityEventBase
    {
        List<System.Delegate> listeners = new List<System.Delegate>();

        protected void Add(System.Delegate d)
        {
            listeners.Add(d);
        }

        protected void Remove(System.Delegate d)
        {
            listeners.Remove(d);
        }

        protected System.Delegate[] Snapshot()
        {
            return listeners.ToArray();
        }

        /// <summary>
        /// A copy of this event (same runtime type) with its own copy of the listener list, used by
        /// Object.Instantiate when it copies a component's fields. When remap is given, each listener
        /// whose target it maps to another object is bound to that object instead (a listener on a
        /// component of the copied tree then calls the copy's component).
        /// </summary>
        internal UnityEventBase CloneEvent(System.Func<object, object> remap = null)
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy.listeners = new List<System.Delegate>(listeners.Count);
            foreach (System.Delegate d in listeners)
            {
                object target = remap != null && d.Target != null ? remap(d.Target) : d.Target;
                copy.listeners.Add(target == d.Target ? d : System.Delegate.CreateDelegate(d.GetType(), target, d.Method));
            }
            return copy;
        }
    }

    [System.Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }

        public void Invoke()
        {
            foreach (System.Delegate d in Snapshot())
            {
                ((UnityAction)d)();
            }
        }
    }

    [System.Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (System.Delegate d in Snapshot())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }

    [System.Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (System.Delegate d in Snapshot())
            {
                ((UnityAction<T0, T1>)d)(arg0, arg1);
            }
        }
    }
}
