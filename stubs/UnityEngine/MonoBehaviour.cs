// Part of the stand-in for the Unity engine: scripts, their invokes and coroutines.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// A script. Its Awake, OnEnable, Start, Update, OnGUI, OnDisable and OnDestroy methods (any
    /// visibility) are found by name and called by the engine's frame loop.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;   // live: OnEnable ran and OnDisable has not

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, 0f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this)); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName); }

        /// <summary>Runs the routine up to its first yield now, the rest as the yields say.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            System.Reflection.MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
            object routine = m != null ? Engine.Call(m, this) : Engine.Call(Engine.FindMethod(GetType(), methodName, 1), this, new[] { value });
            return routine is IEnumerator e ? StartCoroutine(e) : null;
        }
    }

    /// <summary>A data asset.</summary>
    public class ScriptableObject : Object
    {
    }
}
