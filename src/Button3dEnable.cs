/*
 * Switches a button between its enabled look, with collider and renderer on and an optional
 * "Disable" child hidden, and its disabled look, the reverse. Start applies the inspector value
 * through the setter.
 */
using UnityEngine;

public class Button3dEnable : MonoBehaviour {
	public bool    _buttonStateEnable = true;
	
	void Start() {
		buttonStateEnable = _buttonStateEnable;
	}
	
	public bool buttonStateEnable {
		get { return _buttonStateEnable; }	
		set {
			_buttonStateEnable = value;
			if (_buttonStateEnable) {
				GetComponent<Collider>().enabled = true;
				GetComponent<Renderer>().enabled = true;
				var disable = transform.Find("Disable");
				if (disable) 
					disable.GetComponent<Renderer>().enabled = false;
			} else {
				// off
				GetComponent<Collider>().enabled = false;
				GetComponent<Renderer>().enabled = false;
				var disable = transform.Find("Disable");
				if (disable) 
					disable.GetComponent<Renderer>().enabled = true;
			}
		}
	}
}
