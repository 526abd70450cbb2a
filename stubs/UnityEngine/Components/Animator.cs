// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Every state is taken to last one second.
        const float stateLength = 1f;
        string state;
        float stateStart;
        List<string> trueBools = new List<string>();

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // Without a time, a state already playing goes on from where it is (as Unity).
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (stateName == state) return;
                normalizedTime = 0f;
            }
            state = stateName;
            stateStart = Time.time - normalizedTime * stateLength;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state, state == null ? 0f : (Time.time - stateStart) / stateLength);
        }

        public void SetBool(string name, bool value)
        {
            trueBools.Remove(name);
            if (value) trueBools.Add(name);
        }
        public bool GetBool(string name) { return trueBools.Contains(name); }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        public float normalizedTime { get; }

        internal AnimatorStateInfo(string state, float normalizedTime)
        {
            this.state = state;
            this.normalizedTime = normalizedTime;
        }

        public bool IsName(string name) { return state != null && (name == state || name == "Base Layer." + state); }
    }
}
