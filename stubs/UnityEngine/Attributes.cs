// Stand-in for UnityEngine's script attributes and coroutine yield types (engine not rebuilt here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Only one required type can be given here, whereas Unity also accepts two or three.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> st = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
