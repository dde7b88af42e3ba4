// Stand-in for UnityEngine.Animator (no engine here): keeps its parameters and the last state entered; each state lasts one second.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Every state is taken to last this long, for normalizedTime.
        private const float StateLength = 1f;

        private static readonly Dictionary<int, string> hashNames = new Dictionary<int, string>();

        private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        private readonly HashSet<int> triggers = new HashSet<int>();
        private string stateName = "";
        private float stateEnteredAt = Time.time;

        public static int StringToHash(string name)
        {
            // FNV-1a: stable across runs, unlike string.GetHashCode.
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name ?? "")
                {
                    hash = (hash ^ c) * 16777619;
                }
                int result = (int)hash;
                hashNames[result] = name;
                return result;
            }
        }

        public void SetBool(string name, bool value)
        {
            SetBool(StringToHash(name), value);
        }

        public void SetBool(int id, bool value)
        {
            bools[id] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(StringToHash(name), out value) && value;
        }

        // A trigger is taken to move the animator straight into the state of the same name.
        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void SetTrigger(int id)
        {
            triggers.Add(id);
            string name;
            EnterState(hashNames.TryGetValue(id, out name) ? name : id.ToString());
        }

        public void ResetTrigger(string name)
        {
            triggers.Remove(StringToHash(name));
        }

        public void Rebind()
        {
            bools.Clear();
            triggers.Clear();
            EnterState("");
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(stateName, (Time.time - stateEnteredAt) / StateLength);
        }

        // Unity restarts the default state when an animator is enabled again.
        private void OnEnable()
        {
            triggers.Clear();
            EnterState("");
        }

        private void EnterState(string name)
        {
            stateName = name;
            stateEnteredAt = Time.time;
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string name;
        private readonly float time;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            this.name = name;
            time = normalizedTime;
        }

        public float normalizedTime
        {
            get { return time; }
        }

        public bool IsName(string name)
        {
            return this.name == name;
        }
    }
}
