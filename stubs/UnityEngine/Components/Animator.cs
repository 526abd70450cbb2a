// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Every state is taken to last one second.
        const float stateLength = 1f;
        string state;
        float stateStart;

        // A state already playing goes on from where it is (as Unity).
        public void Play(string stateName)
        {
            if (stateName == state) return;
            state = stateName;
            stateStart = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state, state == null ? 0f : (Time.time - stateStart) / stateLength);
        }

        // There is no controller, so parameters change nothing.
        public void SetBool(string name, bool value) { }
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
