/*
 * Owns the global Tweener: Awake creates it and throws if one already exists, Update ticks it each
 * frame, and OnDestroy clears it only when it is this component's own.
 */
using UnityEngine;

public class TweenerBehaviour : MonoBehaviour {
    static Tweener _singleton;
    public static Tweener singleton { get { return _singleton; } }
    Tweener _own;

    void Awake() {
        if (_singleton != null)
            throw new System.Exception();

        _singleton = _own = new Tweener();
    }
    void OnDestroy() {
        if (_singleton == _own)
            _singleton = null;
    }
	void Update () {
        _singleton.update(Time.deltaTime);
	}
}
