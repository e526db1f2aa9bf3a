// Stand-in for the Unity engine's yield instructions: YieldInstruction, WaitForSeconds, Coroutine, AsyncOperation.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    // A running coroutine and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal int m_WaitFrame;            // resume only in a later frame than this
        internal double m_WaitUntil;         // game time to reach
        internal AsyncOperation m_WaitFor;   // a scene load to finish
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        public float progress { get { return m_Done ? 1f : 0.9f; } }
    }
}
