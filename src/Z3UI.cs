/*
 * Holds the single UI instance: Awake registers it, resolves the drinks bar and hit counter, and
 * hides the whole UI and its help node; begin shows the UI again with help and counter hidden, and
 * clear hides it.
 */
using UnityEngine;

public class Z3UI : MonoBehaviour {
    private static Z3UI _singleton = null;
    public static Z3UI singleton {
        get {
            return _singleton;
        }
    }

    public ItemsBar3d drinksBar;
    public HitsNum hitsNum;

    void Awake() {
        // A second instance throws instead of replacing the registered one.
        if (_singleton != null) {
            throw new System.Exception();
        }
        _singleton = this;
        init();
    }
   
    /// <summary>
    /// Fields left empty in the inspector are looked up, drinksBar among the children and hitsNum
    /// by the child name hitsNum; a missing one throws.
    /// </summary>
    private void init() {
        if (drinksBar == null) {
            drinksBar = GetComponentInChildren<ItemsBar3d>();
        }
        if (drinksBar == null) {
            throw new System.Exception();
        }
        if (hitsNum == null) {
            hitsNum = transform.Find("hitsNum").GetComponent<HitsNum>();
        }
        if (hitsNum == null) {
            throw new System.Exception();
        }
        GOUtil.visible(transform.Find("help"), false);
        GOUtil.visible(transform,false);
    }

    public void begin() {
        GOUtil.visible(transform, true);
        GOUtil.visible(transform.Find("help"), false);
        hitsNum.visible = false;
    }

    public void clear() {
        GOUtil.visible(transform, false);
    }

    private void firstPlayHelp() {
        GameUI.singleton.firstHelp();
    }
   
}
