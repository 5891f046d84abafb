/*
 * Drives one item slot's fill overlay. init and useProp empty the overlay, switch to the disabled
 * atlas and disable the button. Each propTimeAdd call raises the fill by m_PropAddRate; once it
 * reaches 1, it restores the enabled atlas and button.
 */
using UnityEngine;
/// <summary>
/// 具体的道具的编码规范
/// </summary>
public class PropItem : MonoBehaviour
{
    public UISprite m_PropSprite;
    public UISprite m_PropMengSprite;

    public UIAtlas m_EnableAtlas;
    public UIAtlas m_DisableAtlas;

    public UIButton m_Button;

    private float m_PropAddRate = 0.1f;
    private Color m_DisColor = Color.black;
    private Color m_EnableColor = Color.white;

    /// <param name="rate"></param>
    public void RateInit(float rate)
    {
        m_PropAddRate = rate;
    }

    public void init()
    {
        m_Button.isEnabled = false;
        m_PropMengSprite.fillAmount = 0;
        m_PropSprite.atlas = m_DisableAtlas;
        m_PropMengSprite.enabled = true;
    }

    public void propTimeAdd()
    {
        if (m_PropMengSprite.fillAmount < 1)
        {
            // With the default 0.1 rate, ten calls fill the overlay. A rate of 0.3 reaches 1.2 on
            // the fourth call and is clamped to 1 below.
            m_PropMengSprite.fillAmount += m_PropAddRate;
        }
        if (m_PropMengSprite.fillAmount >= 1)
        {
            m_PropMengSprite.fillAmount = 1;
            m_PropMengSprite.enabled = false;
            m_PropSprite.atlas = m_EnableAtlas;
            m_Button.isEnabled = true;
        }
    }

    public void useProp()
    {
        m_PropSprite.atlas = m_DisableAtlas;
        m_Button.isEnabled = false;
        m_PropMengSprite.fillAmount = 0;
        m_PropMengSprite.enabled = true;
    }
}
