// Stand-in for UnityEngine.AsyncOperation (Unity 4): a level load or unload that a coroutine can wait on.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        internal void Finish()
        {
            isDone = true;
            progress = 1f;
        }
    }
}
