// Stand-in for UnityEngine.Component (Unity 4): a part of a GameObject, with the GameObject's lookups and the
// Unity 4 shortcut properties (renderer, collider, ...). The internal hooks let engine components take part in frames.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? null : go.transform; } }

        public override string name
        {
            get { return go == null ? base.name : go.name; }
            set { if (go != null) go.name = value; else base.name = value; }
        }

        public string tag { get { return go.tag; } set { go.tag = value; } }

        /// <summary>
        /// Only these shortcut properties exist in this stub, while Unity 4's Component also offers
        /// others, such as light, hingeJoint, constantForce and networkView.
        /// </summary>
        public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
        public Collider collider { get { return go.GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return go.GetComponent<Rigidbody>(); } }
        public Animation animation { get { return go.GetComponent<Animation>(); } }
        public Camera camera { get { return go.GetComponent<Camera>(); } }
        public GUIText guiText { get { return go.GetComponent<GUIText>(); } }
        public GUITexture guiTexture { get { return go.GetComponent<GUITexture>(); } }
        public AudioSource audio { get { return go.GetComponent<AudioSource>(); } }
        public ParticleSystem particleSystem { get { return go.GetComponent<ParticleSystem>(); } }

        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
        public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return go.GetComponentsInChildren(type, includeInactive); }
        public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return go.GetComponents(type); }

        public bool CompareTag(string tag) { return go.CompareTag(tag); }

        public void SendMessage(string methodName) { go.SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName) { go.SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { go.SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { go.SendMessageUpwards(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { go.SendMessageUpwards(methodName, value, options); }
        public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { go.BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { go.BroadcastMessage(methodName, parameter, options); }

        // Stand-in hooks for engine components (not Unity API): called when the component joins its GameObject,
        // at each fixed step and at each frame (after Update) while its GameObject is active, and when it is destroyed.
        internal virtual void StandInAdded() { }
        internal virtual void StandInFixedStep() { }
        internal virtual void StandInFrame() { }
        internal virtual void StandInDestroyed() { }
    }
}
