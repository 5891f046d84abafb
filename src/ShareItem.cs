/*
 * Handles the OnShareItem message by calling OtherSDK.singleton.facebookInvite.
 */
using UnityEngine;

public class ShareItem : MonoBehaviour {

    void OnShareItem()
    {
        OtherSDK.singleton.facebookInvite();
    }
}
