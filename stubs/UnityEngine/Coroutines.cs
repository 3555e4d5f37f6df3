// Stand-in for the Unity engine (UnityEngine): not the engine, only what this project's scripts call.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// A running routine. StartCoroutine runs it to its first yield; Host.RunFrame resumes it:
    /// after one frame for null, WaitForEndOfFrame or anything else, once Time.time reaches the
    /// yield time plus the seconds for WaitForSeconds, and once a yielded Coroutine has finished.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        private static readonly List<Coroutine> Running = new List<Coroutine>();

        private readonly MonoBehaviour _owner;
        private readonly IEnumerator _routine;
        private float _resumeAt;
        private Coroutine _awaited;
        private bool _finished;

        private Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routine = routine;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            coroutine.Step();
            if (!coroutine._finished)
            {
                Running.Add(coroutine);
            }
            return coroutine;
        }

        /// <summary>One frame: resumes the coroutines that were running when the frame began.</summary>
        internal static void ResumeAll()
        {
            foreach (Coroutine coroutine in Running.ToArray())
            {
                if (coroutine._finished)
                {
                    continue;
                }
                if (coroutine._owner.destroyed)
                {
                    coroutine._finished = true;
                }
                else if (coroutine._awaited != null ? coroutine._awaited._finished : Time.time >= coroutine._resumeAt)
                {
                    coroutine.Step();
                }
            }
            Running.RemoveAll(coroutine => coroutine._finished);
        }

        private void Step()
        {
            bool more;
            try
            {
                more = _routine.MoveNext();
            }
            catch
            {
                _finished = true;
                throw;
            }
            if (!more)
            {
                _finished = true;
                return;
            }
            object yielded = _routine.Current;
            _awaited = yielded as Coroutine;
            WaitForSeconds wait = yielded as WaitForSeconds;
            _resumeAt = wait != null ? Time.time + wait.seconds : float.MinValue;
        }
    }
}
