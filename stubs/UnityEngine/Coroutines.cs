// Stand-in for Unity's coroutine scheduler and yield types (Coroutine, WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // In Unity this is an IEnumerator whose MoveNext returns keepWaiting.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, EndOfFrame, Custom, Routine }

        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_methodName;
        internal bool m_done;
        internal Wait m_wait;
        internal int m_frame;                     // Frame: resume at this frame; EndOfFrame: at the end of it; Custom: the frame it was yielded
        internal CustomYieldInstruction m_custom;
        internal List<Coroutine> m_waiters;

        internal Coroutine() { }

        // What StartCoroutine returns when it cannot run: yielding it continues at once.
        internal static Coroutine Finished() { Coroutine c = new Coroutine(); c.m_done = true; return c; }
    }

    internal static class Scheduler
    {
        internal static List<Coroutine> all = new List<Coroutine>();
        internal static bool inEndOfFrame;

        internal static void LogInactive(MonoBehaviour owner, string what)
        {
            Debug.LogError("Coroutine '" + what + "' couldn't be started because the the game object '" + owner.name + "' is inactive!");
        }

        internal static Coroutine StartChecked(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (Object.IsNull(owner) || !owner.m_go.Live)
            {
                LogInactive(owner, methodName ?? routine.GetType().Name);
                return Coroutine.Finished();
            }
            return Start(owner, routine, methodName);
        }

        static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine();
            c.m_owner = owner;
            c.m_routine = routine;
            c.m_methodName = methodName;
            owner.m_coroutines.Add(c);
            all.Add(c);
            Step(c);
            return c;
        }

        internal static int FramesFor(float seconds)
        {
            // Seconds become whole frames of 1/30 s, at least one, instead of Unity's wait on
            // scaled game time; the 1e-4 keeps float error from adding a frame: 0.1f * 30 is about
            // 3.00000004, so it gives 3 frames, and 0 gives 1.
            int n = (int)Math.Ceiling(seconds * 30.0 - 1e-4);
            return Math.Max(1, n);
        }

        // Runs the routine to its next yield and records what it waits for.
        static void Step(Coroutine c)
        {
            while (true)
            {
                if (c.m_done) return;
                bool more;
                try { more = c.m_routine.MoveNext(); }
                catch (Exception e)
                {
                    EngineLoop.Fail(e);
                    Remove(c);
                    return;
                }
                if (c.m_done) return;   // stopped while it ran (e.g. its object was deactivated)
                if (!more) { Finish(c); return; }

                object y = c.m_routine.Current;
                if (y is WaitForSeconds)
                {
                    c.m_wait = Coroutine.Wait.Frame;
                    c.m_frame = EngineLoop.FrameCount + FramesFor(((WaitForSeconds)y).m_Seconds);
                    return;
                }
                if (y is WaitForEndOfFrame)
                {
                    c.m_wait = Coroutine.Wait.EndOfFrame;
                    c.m_frame = EngineLoop.inFrame && !inEndOfFrame ? EngineLoop.FrameCount : EngineLoop.FrameCount + 1;
                    return;
                }
                Coroutine nested = y as Coroutine;
                if (y is CustomYieldInstruction)
                {
                    CustomYieldInstruction cy = (CustomYieldInstruction)y;
                    if (!cy.keepWaiting) continue;
                    c.m_wait = Coroutine.Wait.Custom;
                    c.m_custom = cy;
                    c.m_frame = EngineLoop.FrameCount;
                    return;
                }
                if (nested == null && y is IEnumerator)
                    nested = Start(c.m_owner, (IEnumerator)y, null);
                if (nested != null)
                {
                    if (nested.m_done) continue;
                    c.m_wait = Coroutine.Wait.Routine;
                    if (nested.m_waiters == null) nested.m_waiters = new List<Coroutine>();
                    nested.m_waiters.Add(c);
                    return;
                }
                // null or anything else: the next frame.
                c.m_wait = Coroutine.Wait.Frame;
                c.m_frame = EngineLoop.FrameCount + 1;
                return;
            }
        }

        static void Remove(Coroutine c)
        {
            c.m_done = true;
            if ((object)c.m_owner != null) c.m_owner.m_coroutines.Remove(c);
        }

        static void Finish(Coroutine c)
        {
            Remove(c);
            if (c.m_waiters == null) return;
            foreach (Coroutine w in c.m_waiters)
                if (!w.m_done && w.m_wait == Coroutine.Wait.Routine) Step(w);
        }

        // As in Unity, a routine waiting on a stopped one is not resumed.
        internal static void Stop(Coroutine c)
        {
            if (!c.m_done) Remove(c);
        }

        internal static void StopAllOf(MonoBehaviour b)
        {
            foreach (Coroutine c in b.m_coroutines.ToArray()) Stop(c);
        }

        static bool OwnerLive(Coroutine c)
        {
            if (!Object.IsNull(c.m_owner) && c.m_owner.m_go.Live) return true;
            Stop(c);
            return false;
        }

        // After Update: routines waiting on a frame, WaitForSeconds or a CustomYieldInstruction.
        internal static void Tick()
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (c.m_done || !OwnerLive(c)) continue;
                if (c.m_wait == Coroutine.Wait.Frame && EngineLoop.FrameCount >= c.m_frame) Step(c);
                else if (c.m_wait == Coroutine.Wait.Custom && EngineLoop.FrameCount > c.m_frame)
                {
                    bool wait;
                    try { wait = c.m_custom.keepWaiting; }
                    catch (Exception e) { EngineLoop.Fail(e); Remove(c); continue; }
                    if (!wait) Step(c);
                }
            }
            all.RemoveAll(c => c.m_done);
        }

        internal static void TickEndOfFrame()
        {
            inEndOfFrame = true;
            foreach (Coroutine c in all.ToArray())
            {
                if (c.m_done || !OwnerLive(c)) continue;
                if (c.m_wait == Coroutine.Wait.EndOfFrame && EngineLoop.FrameCount >= c.m_frame) Step(c);
            }
            inEndOfFrame = false;
            all.RemoveAll(c => c.m_done);
        }
    }
}
