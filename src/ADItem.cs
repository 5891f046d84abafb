/*
 * Each time the object is enabled, it shows the button, texture and child only when both OtherSDK
 * readiness checks pass, and otherwise disables and hides all three.
 */
using UnityEngine;

public class ADItem : MonoBehaviour
{

    public UITexture mTexture;
    public UIButton mButton;
    public GameObject m_Child;
    void OnEnable()
    {
        if (!OtherSDK.singleton.isVungleReady() || !OtherSDK.singleton.isUnity3DADSReady())
        {
            mButton.isEnabled = false;
            mTexture.enabled = false;
            m_Child.SetActive(false);
        }
        else
        {
            mButton.isEnabled = true;
            mTexture.enabled = true;
            m_Child.SetActive(true);
        }
    }
}
