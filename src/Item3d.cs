/*
 * Item shown inside a List3d parent: mouse click, press and drag are forwarded to the List3d
 * component on the parent, and text is mirrored into a TextMesh when one exists. setItemVisible
 * and move hand off to a UIAnimation component when present; otherwise they toggle renderers or
 * set localPosition at once.
 */
using UnityEngine;

public class Item3d : MonoBehaviour {
    public object userData;
    private string _text;

    public string text {
        get { return _text; }
        set {
            var tm = GetComponent<TextMesh>();
            if (tm)
                tm.text = value;
            _text = value;
        }
    }

    void OnMouseUpAsButton() {
        var list3d = transform.parent.GetComponent<List3d>();
        list3d.handleClick(this);
    }

    void OnMouseDown() {
        var list3d = transform.parent.GetComponent<List3d>();
        list3d.OnMouseDown();
    }

    void OnMouseDrag() {
        var list3d = transform.parent.GetComponent<List3d>();
        list3d.OnMouseDrag();
    }

    private bool _itemVisible = false;
    public bool itemVisible {
        get { return _itemVisible; }
    }

    public void setItemVisible(bool value, FaceState state) {
        _itemVisible = value;
        var ani = GetComponent<UIAnimation>();
        if (ani) {
            if (value)
                ani.fadein(state);
            else
                ani.fadeout(state);
        } else {
            GetComponent<Renderer>().enabled = value;

            // Only direct children are touched, and each one needs a Renderer.
            foreach (Transform t in transform) {
                t.GetComponent<Renderer>().enabled = value;
            }
        }

        // The collider follows visibility in both branches, so a hidden item receives no mouse
        // events.
        GetComponent<Collider>().enabled = value;
    }

    public void move(Vector3 pos) {
        var ani = GetComponent<UIAnimation>();
        if (ani) {
            ani.move(pos);
            return;
        }

        transform.localPosition = pos;
    }
}
