// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (engine not rebuilt here).
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _go;

        public GameObject gameObject => _go;
        public Transform transform => _go?._tr;
        public bool CompareTag(string tag) => _go.CompareTag(tag);

        public T GetComponent<T>() => _go.GetComponent<T>();
        public T GetComponentInChildren<T>() => _go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => _go.GetComponentsInChildren<T>();

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Engine.Send(_go, methodName, value, options, 0);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Engine.Send(_go, methodName, value, options, 1);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => Engine.Send(_go, methodName, null, options, 2);
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set { _enabled = value; if (this is MonoBehaviour mb) Engine.Sync(mb); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awake, _on, _started;
        Engine.Lc _lc;
        internal Engine.Lc Lc => _lc ??= Engine.Table(GetType());

        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) => Engine.Invokes.Add(new Engine.Inv { b = this, name = methodName, at = Time.time + time, rate = -1f });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Invokes.Add(new Engine.Inv { b = this, name = methodName, at = Time.time + time, rate = repeatRate });

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (_go is null || !_go.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this };
            co.st.Push(routine);
            Engine.Coroutines.Add(co);
            Engine.Advance(co);
            return co;
        }
    }
}
