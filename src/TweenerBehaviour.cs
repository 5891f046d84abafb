using UnityEngine;

public class TweenerBehaviour : MonoBehaviour {
    static Tweener _singleton;
    public static Tweener singleton { get { return _singleton; } }

    /// <summary>
    /// A second instance throws, so only one may exist while the static is set.
    /// </summary>
    void Awake() {
        if (_singleton != null)
            throw new System.Exception();

        _singleton = new Tweener();
    }
	void Update () {
        _singleton.update(Time.deltaTime);
	}
}
