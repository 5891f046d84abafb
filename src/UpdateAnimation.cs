/*
 * Plays a short frame animation on this object's UISprite and floats a copy of a label upward each
 * time playAnimation is called. Update moves spriteName to the next frame every 0.05 seconds and
 * hides the sprite after nAnimaNum frames. Each call clones m_LabelObj and tweens the clone up by
 * the sprite height over half a second. The clone is destroyed when the tween finishes.
 */
using UnityEngine;

public class UpdateAnimation : MonoBehaviour {
    public int nAnimaNum = 12;

    private bool isAnimating;
    private int frameIndex;
    private float nextFrameTime;
    private float frameInterval = 0.05f;

    public GameObject m_LabelObj;
    private Vector3 m_StartVec;
    private UISprite m_selfSprite;
    private GameObject tmpLabelObj;
    private bool bFirstLoad = true;

    void Awake()
    {
        m_selfSprite = GetComponent<UISprite>();
        m_selfSprite.enabled = false;
    }

    public void playAnimation()
    {
        if (!isAnimating)
        {
            isAnimating = true;
            m_selfSprite.enabled = true;
        }

        // A new call replaces any clone still floating and restarts the frames at 0.
        if (tmpLabelObj != null)
        {
            Destroy(tmpLabelObj);
        }

        tmpLabelObj = null;
        tmpLabelObj = GameObject.Instantiate(m_LabelObj);
        tmpLabelObj.transform.parent = m_LabelObj.transform.parent;
        tmpLabelObj.transform.localPosition = m_LabelObj.transform.localPosition;
        tmpLabelObj.transform.localScale = m_LabelObj.transform.localScale;
        tmpLabelObj.SetActive(true);

        TweenPosition.Begin(tmpLabelObj, 0.5f, tmpLabelObj.transform.localPosition + new Vector3(0, m_selfSprite.height, 0)).AddOnFinished(TweenPosCallBack);

        frameIndex = 0;
    }

    void TweenPosCallBack()
    {
        if (tmpLabelObj != null)
        {
            Destroy(tmpLabelObj);
        }
    }

    void Update()
    {
        if (isAnimating)
        {
            if (frameIndex < nAnimaNum)
            {
                if (Time.time > nextFrameTime)
                {
                    nextFrameTime = Time.time + frameInterval;
                    if (frameIndex < 10)
                    {
                        // Frame names are padded to four digits: frame 3 gives "a0003" and frame
                        // 11 gives "a0011".
                        m_selfSprite.spriteName = "a000" + frameIndex;
                    }
                    else
                    {
                        m_selfSprite.spriteName = "a00" + frameIndex;
                    }
                    frameIndex = frameIndex + 1;
                }
            }
            else
            {
                isAnimating = false;
            }
        }
        else
        {
            if (m_selfSprite.enabled)
            {
                m_selfSprite.enabled = false;
            }

            // While idle, the template label stays hidden so only its clones are seen, and its
            // position is stored in m_StartVec.
            if (bFirstLoad)
            {
                m_StartVec = m_LabelObj.transform.localPosition;
                m_LabelObj.SetActive(false);
            }
        }
    }
}
