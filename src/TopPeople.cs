/*
 * Shows the online player count in this object's UILabel. It polls UserData once a minute after a
 * count arrives, and every second until then.
 */
using UnityEngine;

public class TopPeople : MonoBehaviour {
    public UILabel m_Label;

    private float mUpdateTime;
    private float mUpdateAddTime = 60;

    void Start()
    {
        m_Label = GetComponent<UILabel>();
        // Starting at the current time makes the first check run on the next frame.
        mUpdateTime = Time.time;
    }

    void Update()
    {
        if (mUpdateTime < Time.time)
        {
            string onlineCount = UserData.getUserData().getOnLineCount();
            if (!string.IsNullOrEmpty(onlineCount))
            {
                mUpdateTime = Time.time + mUpdateAddTime;
                m_Label.text = "Current online " + onlineCount + " people";
            }
            else
            {
                mUpdateTime = Time.time + 1;
            }
        }
    }
}
