// Stand-in for the Unity engine's MonoBehaviour with its coroutines, Invoke and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

    public class MonoBehaviour : Behaviour {
        [NonSerialized] internal bool awoken, started;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine, null); }

        public Coroutine StartCoroutine(string methodName) {
            return Run((IEnumerator)World.Call(this, methodName), methodName);
        }

        public Coroutine StartCoroutine(string methodName, object value) {
            return Run((IEnumerator)World.Call(this, methodName, value), methodName);
        }

        Coroutine Run(IEnumerator routine, string methodName) {
            if (!gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, name = methodName };
            c.stack.Push(routine);
            World.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(string methodName) {
            foreach (Coroutine c in World.coroutines)
                if (c.owner == this && c.name == methodName) c.done = true;
        }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) {
            World.invokes.Add(new Invocation { owner = this, name = methodName, due = Time.timeAsDouble + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName) {
            World.invokes.RemoveAll(i => i.owner == this && i.name == methodName);
        }

        internal class Invocation {
            internal MonoBehaviour owner;
            internal string name;
            internal double due;
            internal float rate;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;

        // Runs the routine to its next yield; a nested enumerator, such as a custom yield
        // instruction, runs in place until it ends.
        internal void Advance() {
            while (stack.Count > 0 && !done) {
                IEnumerator top = stack.Peek();
                bool more;
                try {
                    more = top.MoveNext();
                } catch (Exception e) {
                    Debug.LogException(e);
                    break;
                }
                if (!more) {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested) {
                    stack.Push(nested);
                    continue;
                }
                wait = top.Current;
                frame = Time.frameCount;
                if (wait is WaitForSeconds w) until = Time.timeAsDouble + w.seconds;
                return;
            }
            done = true;
        }

        internal bool Ready(bool endOfFrame) {
            if (done || frame >= Time.frameCount && !endOfFrame) return false;
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (wait is WaitForSeconds) return Time.timeAsDouble >= until;
            if (wait is Coroutine other) return other == null || other.done;
            return true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction {
        readonly double until;

        public WaitForSecondsRealtime(float time) { until = Time.realtimeAsDouble + time; }

        public override bool keepWaiting { get { return Time.realtimeAsDouble < until; } }
    }
}
