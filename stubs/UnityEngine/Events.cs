// Stands in for UnityEngine.Events: UnityAction delegates and UnityEvent listener lists.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public abstract class UnityEventBase
    {
        internal abstract void Clear();
        public void RemoveAllListeners() => Clear();
        public abstract int GetListenerCount();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        internal override void Clear() => listeners.Clear();
        public override int GetListenerCount() => listeners.Count;
        /// <summary>Calls each listener; one that throws is logged and the rest still run.</summary>
        public void Invoke()
        {
            foreach (var l in listeners.ToArray())
                try { l(); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        internal override void Clear() => listeners.Clear();
        public override int GetListenerCount() => listeners.Count;
        public void Invoke(T0 arg0)
        {
            foreach (var l in listeners.ToArray())
                try { l(arg0); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}
