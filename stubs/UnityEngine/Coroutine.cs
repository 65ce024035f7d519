// Part of a stand-in for the Unity engine that lets the game's scripts run here.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // A running routine. Yielding null (or anything else) resumes it in the next frame;
    // yielding a Coroutine resumes it once that one has ended.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        internal int lastStep;
        internal Coroutine waitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready
        {
            get { return !done && lastStep != Time.frameCount && (waitingFor == null || waitingFor.done); }
        }

        internal void Step()
        {
            lastStep = Time.frameCount;
            waitingFor = null;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (more)
            {
                waitingFor = routine.Current as Coroutine;
            }
            else
            {
                done = true;
            }
        }
    }

    /// <summary>
    /// No isDone or progress, unlike Unity's; yielding one waits only a frame.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
    }
}
