// Stand-in for the engine's coroutines: Coroutine, WaitForSeconds (scaled time), yield null (next frame),
// nested coroutines; run once per frame after Update (not the engine; lets the scripts run here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int yieldFrame;          // waiting for a later frame than this
        internal double resumeAt = -1;    // waiting for Time.time
        internal Coroutine waitingOn;     // waiting for a nested coroutine
        internal AsyncOperation waitingOp;
    }

    internal static class Coroutines {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine) {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.IsMarked || owner.gameObject.isPrefab || !owner.gameObject.activeInHierarchy) {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            running.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopAll(MonoBehaviour owner) {
            foreach (var c in running.ToArray()) if (ReferenceEquals(c.owner, owner)) Finish(c);
        }
        private static void Finish(Coroutine c) { c.done = true; running.Remove(c); }

        private static void Advance(Coroutine c) {
            c.resumeAt = -1; c.waitingOn = null; c.waitingOp = null;
            object cur;
            try {
                if (!c.routine.MoveNext()) { Finish(c); return; }
                cur = c.routine.Current;
            } catch (Exception ex) { Finish(c); Debug.LogException(ex); return; }
            c.yieldFrame = Time.frameCount;
            // Any other yielded value waits a frame like null; the engine resumes
            // WaitForEndOfFrame within the same frame.
            switch (cur) {
                case WaitForSeconds w: c.resumeAt = Time.timeD + w.seconds; break;
                case Coroutine inner: c.waitingOn = inner; break;
                case IEnumerator e: c.waitingOn = Start(c.owner, e); break;
                case AsyncOperation op: c.waitingOp = op; break;
            }
        }

        private static bool Ready(Coroutine c) {
            if (c.waitingOn != null) return c.waitingOn.done;
            if (c.waitingOp != null) return c.waitingOp.isDone;
            return Time.frameCount > c.yieldFrame && (c.resumeAt < 0 || Time.timeD + 1e-6 >= c.resumeAt);
        }

        /// The frame's coroutine pass.
        internal static void Step() {
            foreach (var c in running.ToArray()) {
                if (c.done) continue;
                if (c.owner.IsMarked) { Finish(c); continue; }
                if (Ready(c)) Advance(c);
            }
        }

        internal static void Clear() => running.Clear();
    }
}
