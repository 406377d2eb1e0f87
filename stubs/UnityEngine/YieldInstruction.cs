// Stand-in for Unity 4's coroutine yield objects: YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame. StandIn's frame loop reads them to decide when a coroutine resumes.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object wait;          // what the routine yielded last
        internal int resumeFrame;      // for a plain yield: the frame from which it may resume
        internal float resumeTime;     // for WaitForSeconds
        internal bool done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
