/*
 * Wraps a TextMesh to show integers, count them up with a tween, or spawn floating popup numbers.
 * Popups are clones of the TextMesh placed under App's temp object and turned to face the main
 * camera. Each popup scales in from zero and is destroyed when its tween completes.
 */
using System;
using UnityEngine;

[Serializable]
public class NumberText {
    public TextMesh textMesh;

    public Transform transform { get { return textMesh.transform; } }

    public int number {
        set { textMesh.text = value.ToString(); }
    }
    public void numberAnim(int from, int to) {
        // Only changes of more than one are animated over one second: 5 to 6 is set directly,
        // while 5 to 9 counts up.
        if(Mathf.Abs(to-from)>1) {
            Tween tween = new Tween(new TextWrapper(textMesh, from), 1, 0, Equations.linear);
            tween.to("int2Text", to);
            UIManager.tweener.addTweenRemoveLast(tween);
        }
        else {
            textMesh.text = to.ToString();
        }
    }

    public void move(int value, Vector3 pos, float delay) {
        // Positive values get a leading plus sign; zero and negatives use plain ToString, so 0
        // shows "0" and -3 shows "-3".
        if (value > 0) {
            GameObject go = MonoBehaviour.Instantiate(textMesh.gameObject);
            go.transform.parent = App.singleton.temp;
            go.transform.position = pos;
            go.transform.forward = Camera.main.transform.forward;
            go.GetComponent<TextMesh>().text = "+"+value.ToString();
            Tween tween = new Tween(go.transform, 0.75f, delay, Equations.outBack);
            tween.from("localScale", Vector3.zero);
            tween.onComplete = delegate()
            {
                MonoBehaviour.Destroy(go);
            };
            // App's tweener advances only while the game is playing, so a popup freezes while
            // paused.
            App.tweener.addTween(tween);
        }
        else {
            GameObject go = MonoBehaviour.Instantiate(textMesh.gameObject);
            go.transform.parent = App.singleton.temp;
            go.transform.position = pos;
            go.transform.forward = Camera.main.transform.forward;
            go.GetComponent<TextMesh>().text = value.ToString();
            Tween tween = new Tween(go.transform, 0.75f, delay, Equations.outBack);
            tween.from("localScale", Vector3.zero);
            tween.onComplete = delegate()
            {
                MonoBehaviour.Destroy(go);
            };
            App.tweener.addTween(tween);
        }
    }
}
