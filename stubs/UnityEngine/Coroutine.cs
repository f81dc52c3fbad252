// Stand-in for Unity's UnityEngine: not Unity itself. Coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.unscaledTime + time; }
        public override bool keepWaiting => Time.unscaledTime < until;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, Fixed, EndOfFrame }
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waiting;
        float resume_at;
        int yielded_frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal void stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        // whether the coroutine may go on in this phase of the frame
        internal bool ready(Phase phase)
        {
            if (done) return false;
            switch (waiting)
            {
                case WaitForFixedUpdate _: return phase == Phase.Fixed;
                case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
                case WaitForSeconds _: return phase == Phase.Update && Time.time >= resume_at;
                case Coroutine c: return phase == Phase.Update && c.done;
                case AsyncOperation op: return phase == Phase.Update && op.isDone;
                case CustomYieldInstruction y: return phase == Phase.Update && !y.keepWaiting;
                default: return phase == Phase.Update && Time.frameCount > yielded_frame;
            }
        }

        internal void step()
        {
            while (!done)
            {
                bool more;
                try { more = stack.Peek().MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    stop();
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { stop(); return; }
                    continue;
                }
                object y = stack.Peek().Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                waiting = y;
                yielded_frame = Time.frameCount;
                if (y is WaitForSeconds w) resume_at = Time.time + w.seconds;
                return;
            }
        }
    }
}
