// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal bool done, fixedWait;
        internal int frame;
        internal double at;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value, out int args);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Scheduler.Start(this, (IEnumerator)m.Invoke(this, args == 1 ? new[] { value } : null), methodName);
        }

        public void StopCoroutine(string methodName) { Scheduler.Stop(c => c.owner == this && c.method == methodName); }
        public void StopCoroutine(IEnumerator routine) { Scheduler.Stop(c => c.owner == this && c.routine == routine); }
        public void StopAllCoroutines() { Scheduler.Stop(c => c.owner == this); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Scheduler.invokes.Add(new Scheduler.Invocation { owner = this, method = methodName, at = Time.timeD + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName) { Scheduler.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
        public bool IsInvoking(string methodName) { return Scheduler.invokes.Exists(i => i.owner == this && i.method == methodName); }
    }

    internal static class Scheduler
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public double at; public float rate; }

        internal static List<Coroutine> running = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        const double Eps = 1e-5;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, method = method };
            running.Add(c);
            Step(c);
            return c;
        }

        // Runs a coroutine to its next yield and records what it waits for.
        static void Step(Coroutine c)
        {
            if (c.done) return;
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Finish(c); return; }
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { EngineHost.Report(e); more = false; }
            if (c.done) return;
            if (!more) { Finish(c); return; }
            // Any other yielded value waits only one frame in this stub, including a Coroutine
            // from a nested StartCoroutine; Unity waits until that nested coroutine has finished.
            object y = c.routine.Current;
            c.frame = Time.frameCount + 1;
            // The game yields only these, null and numbers (a number waits a frame, as Unity).
            c.at = y is WaitForSeconds w ? Time.timeD + w.seconds : 0;
            c.fixedWait = y is WaitForFixedUpdate;
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
        }

        internal static void Stop(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in running.ToArray()) if (match(c)) Finish(c);
        }

        internal static void ResumeFrame()
        {
            foreach (Coroutine c in running.ToArray())
                if (!c.done && !c.fixedWait && Time.frameCount >= c.frame && Time.timeD + Eps >= c.at) Step(c);
        }

        internal static void ResumeFixed()
        {
            foreach (Coroutine c in running.ToArray()) if (!c.done && c.fixedWait) Step(c);
        }

        internal static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (!invokes.Contains(i) || Time.timeD + Eps < i.at || !i.owner.gameObject.activeInHierarchy) continue;
                if (i.rate < 0f) invokes.Remove(i);
                else i.at += i.rate;
                EngineHost.Send(i.owner, i.method, null);
            }
        }
    }
}
