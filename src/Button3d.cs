/*
 * On touch-up sends the onClickFunction message, with this button as argument, to onHandleObjct if
 * set, otherwise up the hierarchy; an empty name disables it.
 */
using UnityEngine;

public class Button3d : MonoBehaviour {
    public MonoBehaviour onHandleObjct;
    public string onClickFunction = "onClick";

    protected void onTouchUpAsButton(Touch touch) {
        if (onClickFunction.Length == 0)
            return;

        if (onHandleObjct) {
            onHandleObjct.SendMessage(onClickFunction, this);
        } else {
            SendMessageUpwards(onClickFunction, this);
        }
    }
}
