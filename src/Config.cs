/*
 * Holds named configuration values in a string-keyed dictionary on a scene singleton and returns
 * them with wrapper types unwrapped. A Pair yields its Unity object, a LayerMask yields a bit
 * mask, a Tag yields its string, and anything else comes back as stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Config : MonoBehaviour {
    protected static Config _singleton = null;
    public static Config singleton { get { return _singleton; } }

    protected void Awake() {
        if(_singleton != null) {
            throw new Exception();
        }
        _singleton = this;
    }

    public Dictionary<string, object> configs = new Dictionary<string, object>();

    public object get(string key, object default_value) {
        if(configs.ContainsKey(key)) {
            return _get(key);
        }
        return default_value;
    }
    /// <summary>
    /// Unlike the two-argument overload, a missing key throws instead of falling back to a default.
    /// </summary>
    public object get(string key) {
        if(configs.ContainsKey(key)) {
            return _get(key);
        }
        else { 
            throw new Exception(); 
        }
    }
    

    public object _get(string key) {
        object stored = configs[key];
        if (stored is Pair) {
            return (stored as Pair).obj;
        }
        else if (stored is LayerMask) {
            return ((LayerMask)stored).mask;
        }
        else if (stored is Tag) {
            return ((Tag)stored).value;
        }
        return stored;
    }



    /// <summary>
    /// Stores the declared ValueTypeEnum next to the object, but _get ignores valueType and returns
    /// only obj.
    /// </summary>
    public class Pair {
        public ValueTypeEnum valueType;
        public UnityEngine.Object obj;

        public Pair(ValueTypeEnum vt) { valueType = vt; }
    }

    public enum ValueTypeEnum {
        Bool,
        Int,
        Float,
        String,
        Color,
        Vector2,
        Vector3,
        Vector4,
        LayerMask,
        Tag,
        GameObject,
        Transform,
        MonoBehaviour,
        Rigidbody,
        Collider,
        AudioSource,
        Object
    }

    public struct LayerMask {
        public int value;
        /// <summary>
        /// A layer index turned into a single-bit mask, e.g. value 3 gives 1 &lt;&lt; 3 = 8.
        /// </summary>
        public int mask { get { return 1 << value; } }
    }
    public struct Tag {
        public string value;
    }
}
