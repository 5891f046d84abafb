/*
 * A single scene-wide dialog. Awake registers the instance, throwing if a second one appears, and
 * deactivates its own object. showDialog activates m_root, chooses the visible title and content
 * by nType, then starts a tween whose finish callback, showCallBack, deactivates m_root again.
 */
using UnityEngine;
using System;

public class DialogUI : MonoBehaviour {

    //singleton
    private static DialogUI _singleton = null;
    public static DialogUI singleton { get { return _singleton; } }

    public GameObject m_root;
    public UITexture m_TipTittle;
    public UITexture m_conTittle;
    public UILabel m_showLabel;
    public UILabel m_showLabel2;
    public UILabel m_showLabel3;
    public UITexture m_showTex;
    

    protected void Awake()
    {
        if (DialogUI._singleton != null)
        {
            throw new Exception();
        }
        DialogUI._singleton = this;

        gameObject.SetActive(false);
    }

    public void showDialog(string strDialog, int nType)
    {
        
        m_root.SetActive(true);
        m_showLabel.text = strDialog;
        // Type 1 shows the tip title and the first label. Type 2 shows the other title, the second
        // and third labels and the texture. Any other value leaves visibility as it was.
        if (nType == 1)
        {
            m_TipTittle.gameObject.SetActive(true);
            m_conTittle.gameObject.SetActive(false);
            m_showLabel.gameObject.SetActive(true);
            m_showLabel.text = strDialog;    
          
            m_showLabel2.gameObject.SetActive(false);
            m_showLabel3.gameObject.SetActive(false);
            m_showTex.gameObject.SetActive(false);
        }
        else if (nType == 2)
        {
            m_TipTittle.gameObject.SetActive(false);
            m_conTittle.gameObject.SetActive(true);
            m_showLabel.gameObject.SetActive(false);
            m_showLabel.gameObject.SetActive(false);

            m_showLabel2.gameObject.SetActive(true);
            m_showLabel3.gameObject.SetActive(true);
            m_showTex.gameObject.SetActive(true);
        }
        // Tweening m_root to its own current local position moves nothing, so the tween acts as a
        // two-second timer before showCallBack hides the dialog.
        TweenPosition.Begin(m_root, 2, m_root.transform.localPosition).AddOnFinished(showCallBack);
    }

    void showCallBack()
    {
        m_root.SetActive(false);
    }

}
