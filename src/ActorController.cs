/*
 * Turning this controller on or off also toggles the Actor on the same GameObject.
 */
using UnityEngine;

public class ActorController : MonoBehaviour {
    public virtual void install(bool v) {
        enabled = v;
        GetComponent<Actor>().enabled = v;
    }
}
