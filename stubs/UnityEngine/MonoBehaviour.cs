// Stand-in for UnityEngine.MonoBehaviour (Unity 4): the script base. Its lifecycle messages (Awake, OnEnable, Start,
// Update, ...) are called by reflection from StandIn's frame loop; coroutines and Invoke run in that loop too.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableCalled;

        /// <summary>
        /// Only stored in this stub, and nothing here reads it; in Unity, setting it to false skips
        /// the GUILayout phase of OnGUI.
        /// </summary>
        public bool useGUILayout { get; set; } = true;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return StandIn.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = StandIn.FindMethod(GetType(), methodName, value != null);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object r = m.GetParameters().Length == 1 ? m.Invoke(this, new[] { value }) : m.Invoke(this, null);
            return r is IEnumerator e ? StandIn.StartCoroutine(this, e, methodName) : null;
        }

        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

        public void StopCoroutine(string methodName) { StandIn.StopCoroutines(this, c => c.methodName == methodName); }
        public void StopCoroutine(IEnumerator routine) { StandIn.StopCoroutines(this, c => c.routine == routine); }
        public void StopAllCoroutines() { StandIn.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { StandIn.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { StandIn.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { StandIn.invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string methodName) { StandIn.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
        public bool IsInvoking() { return StandIn.invokes.Exists(i => i.owner == this); }
        public bool IsInvoking(string methodName) { return StandIn.invokes.Exists(i => i.owner == this && i.method == methodName); }
    }
}
