/*
 * While the "NewPlayer" preference is still "0", waits until App reports playing, stores "1" so
 * later enables skip this, and clicks mNbutton once.
 */
using UnityEngine;

public class NewPlayerHelp : MonoBehaviour
{

    public Nbutton mNbutton;
    bool bUpdate;
    void OnEnable()
    {
        if (PlayerPrefs.GetString("NewPlayer", "0").Equals("0"))
        {
            bUpdate = true;
        }
    }

    void Update()
    {
        if (bUpdate)
        {
            App app = App.singleton;
            if (app != null && app.isPlaying)
            {
                PlayerPrefs.SetString("NewPlayer", "1");
                bUpdate = false;
                mNbutton.onClick_Item();
            }
        }
    }
}
