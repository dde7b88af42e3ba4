// Stand-in for UnityEngine.Coroutine (no engine here): a running IEnumerator of a MonoBehaviour, stepped once a frame by CoreRuntime.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingFor;
        private float resumeTime;
        private int lastStepFrame = -1;

        internal readonly IEnumerator Routine;
        internal readonly string MethodName;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            Routine = routine;
            MethodName = methodName;
            stack.Push(routine);
        }

        internal void Stop()
        {
            finished = true;
            stack.Clear();
            waitingFor = null;
            owner.coroutines.Remove(this);
        }

        // Called once a frame, after Update: resumes the routine when what it waits for is over.
        internal void Tick()
        {
            if (finished || lastStepFrame == Time.frameCount || !IsReady())
            {
                return;
            }
            Step();
        }

        private bool IsReady()
        {
            if (waitingFor == null)
            {
                return true;
            }
            if (waitingFor is WaitForSeconds)
            {
                return Time.time >= resumeTime;
            }
            if (waitingFor is Coroutine)
            {
                return ((Coroutine)waitingFor).finished;
            }
            if (waitingFor is AsyncOperation)
            {
                return ((AsyncOperation)waitingFor).isDone;
            }
            return true;
        }

        // Runs the routine up to its next yield (nested enumerators run as part of it, as in Unity).
        internal void Step()
        {
            lastStepFrame = Time.frameCount;
            waitingFor = null;
            while (!finished)
            {
                if (stack.Count == 0)
                {
                    Finish();
                    return;
                }
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish();
                    return;
                }
                if (finished)
                {
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    stack.Push((IEnumerator)current);
                    continue;
                }
                waitingFor = current;
                if (current is WaitForSeconds)
                {
                    resumeTime = Time.time + ((WaitForSeconds)current).seconds;
                }
                return;
            }
        }

        private void Finish()
        {
            finished = true;
            stack.Clear();
            owner.coroutines.Remove(this);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Unity's CustomYieldInstruction: an enumerator that keeps the coroutine waiting while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float waitUntilTime = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        // Also usable outside a coroutine loop: counts from the first time it is asked.
        public override bool keepWaiting
        {
            get
            {
                if (waitUntilTime < 0f)
                {
                    waitUntilTime = Time.realtimeSinceStartup + waitTime;
                }
                bool wait = Time.realtimeSinceStartup < waitUntilTime;
                if (!wait)
                {
                    waitUntilTime = -1f;
                }
                return wait;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }
}
