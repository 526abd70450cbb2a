// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Every state is taken to last one second.
        const float stateLength = 1f;
        string state, earlier;
        float stateStart, earlierStart;
        int playFrame = -1;

        // A state still playing goes on from where it is; one that has played out starts again. The
        // state info read in the frame of Play is still the earlier state's (as Unity).
        public void Play(string stateName)
        {
            if (stateName == state && Time.time - stateStart < stateLength) return;
            if (playFrame != Time.frameCount) (earlier, earlierStart, playFrame) = (state, stateStart, Time.frameCount);
            state = stateName;
            stateStart = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            bool now = playFrame == Time.frameCount;
            string s = now ? earlier : state;
            return new AnimatorStateInfo(s, s == null ? 0f : (Time.time - (now ? earlierStart : stateStart)) / stateLength);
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
