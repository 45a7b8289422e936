// Stand-in for the Unity engine (not Unity's code): UnityEvent and UnityAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public abstract class UnityEventBase
    {
        /// <summary>
        /// Only listeners added at run time are held; Unity also invokes the persistent listeners
        /// serialized with the event.
        /// </summary>
        private readonly List<Delegate> calls = new List<Delegate>();

        protected void Add(Delegate call) => calls.Add(call);

        protected void Remove(Delegate call) => calls.Remove(call);

        /// <summary>Like Unity, a listener whose target is a destroyed Object is skipped.</summary>
        protected void Call(Action<Delegate> invoke)
        {
            foreach (Delegate call in calls.ToArray())
            {
                if (!(call.Target is Object target) || target)
                {
                    invoke(call);
                }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() => Call(c => ((UnityAction)c)());
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) => Call(c => ((UnityAction<T0>)c)(arg0));
    }

    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) => Call(c => ((UnityAction<T0, T1, T2>)c)(arg0, arg1, arg2));
    }

    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2, T3> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2, T3> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) => Call(c => ((UnityAction<T0, T1, T2, T3>)c)(arg0, arg1, arg2, arg3));
    }
}
