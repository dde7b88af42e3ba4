// Stand-in for UnityEngine.MonoBehaviour (no engine here): a script component with coroutines and Invoke timers, run by CoreRuntime's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<InvokeTimer> invokes = new List<InvokeTimer>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutineNamed(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = CoreRuntime.FindMethod(GetType(), methodName, value != null ? 1 : 0);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
            IEnumerator routine = (IEnumerator)method.Invoke(this, args);
            return StartCoroutineNamed(routine, methodName);
        }

        private Coroutine StartCoroutineNamed(IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (gameObject == null || !gameObject.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine, methodName);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.Stop();
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.Routine == routine)
                {
                    coroutine.Stop();
                }
            }
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.MethodName == methodName)
                {
                    coroutine.Stop();
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                coroutine.Stop();
            }
        }

        public void Invoke(string methodName, float time)
        {
            AddInvoke(methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            AddInvoke(methodName, time, repeatRate);
        }

        private void AddInvoke(string methodName, float time, float repeatRate)
        {
            MethodInfo method = CoreRuntime.FindMethod(GetType(), methodName, 0);
            if (method == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            invokes.Add(new InvokeTimer(method, Time.time + Math.Max(0f, time), repeatRate));
        }

        public void CancelInvoke()
        {
            foreach (InvokeTimer timer in invokes)
            {
                timer.cancelled = true;
            }
            invokes.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            foreach (InvokeTimer timer in invokes.ToArray())
            {
                if (timer.method.Name == methodName)
                {
                    timer.cancelled = true;
                    invokes.Remove(timer);
                }
            }
        }

        public bool IsInvoking(string methodName)
        {
            foreach (InvokeTimer timer in invokes)
            {
                if (timer.method.Name == methodName)
                {
                    return true;
                }
            }
            return false;
        }
    }

    // One pending Invoke/InvokeRepeating call.
    internal sealed class InvokeTimer
    {
        internal readonly MethodInfo method;
        internal float dueTime;
        internal readonly float repeatRate;
        internal bool cancelled;

        internal InvokeTimer(MethodInfo method, float dueTime, float repeatRate)
        {
            this.method = method;
            this.dueTime = dueTime;
            this.repeatRate = repeatRate;
        }
    }
}
