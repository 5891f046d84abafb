/*
 * One of two exclusive buttons, each linked to the other through m_OSelectBtn. A click on the
 * unselected one selects it, deselects the other and sends onClickFunction with this component to
 * onHandleObjct or up the hierarchy. The isSelect setter swaps texture, widget depths and enabled
 * states, and moves the button between its start and lowered positions.
 */
using UnityEngine;

public class NSelectButton : MonoBehaviour
{

    public MonoBehaviour onHandleObjct;
    public string onClickFunction = "OnSelect";
    public Texture m_ChangeEnable;
    public Texture m_ChangeDisable;
    public UITexture m_Texture;
    public bool _isSelect = true;
    public int nMinDepth = 1;
    public int nMaxDepth = 3;
    public NSelectButton m_OSelectBtn;

    public bool bFaceBookLogin;
    void Start()
    {        
        // isSelect's setter moves the button to m_startPos or m_subPos, which stay zero until the
        // first Update fills them in.
        bStartSet = true;
    }

    Vector3 m_startPos;
    Vector3 m_subPos;
    bool bStartSet = false;
    void Update()
    {
        if (bStartSet)
        {
            bStartSet = false;

            m_startPos = transform.localPosition;
            // The lowered position is 20% of the texture height below the start; a 100-pixel
            // texture puts it 20 units down.
            m_subPos = m_startPos - new Vector3(0, m_Texture.height * 0.2f, 0);
            // A button marked selected in the inspector, unless it is the login one, reapplies its
            // selected look and sends its message once at startup.
            if (isSelect && !bFaceBookLogin)
            {
                if (onClickFunction.Length == 0)
                {
                    return;
                }
                isSelect = true;
                if (this.onHandleObjct)
                {
                    this.onHandleObjct.SendMessage(this.onClickFunction, this);
                }
                else
                {
                    this.SendMessageUpwards(this.onClickFunction, this);
                }
            }
            else
            {
                isSelect = false;
            }
        }
    }

    public void OnClickSelect_Item()
    {
        if (onClickFunction.Length == 0)
        {
            return;
        }

        // Clicking the already selected button does nothing, not even the click sound.
        if (isSelect)
        {
            return;
        }

        bool bSign = true;
        if (bFaceBookLogin)
        {
            // When this check returns false, the selection stays unchanged but the click sound
            // still plays.
            bSign = OtherSDK.singleton.facebookCheckAndLogin();
        }

        if (bSign)
        {
            isSelect = true;
            m_OSelectBtn.isSelect = false;
            if (this.onHandleObjct)
            {
                this.onHandleObjct.SendMessage(this.onClickFunction, this);
            }
            else
            {
                this.SendMessageUpwards(this.onClickFunction, this);
            }

        }
        UIManager.singleton.playClickSound();
    }

    public bool isSelect
    {
        get
        {
            return this._isSelect;
        }

        set
        {
            _isSelect = value;
            if (m_ChangeEnable == null || m_ChangeDisable == null)
            {
                return;
            }
            if (_isSelect)
            {
                m_Texture.mainTexture = m_ChangeEnable;
                UIWidget[] uiItems = GetComponentsInChildren<UIWidget>();
                for (int i = 0; i < uiItems.Length; i++)
                {
                    // Every child widget, the title included, is raised above m_Texture's depth.
                    // Widgets named "Tittle" skip the enable toggle and keep their enabled state.
                    uiItems[i].depth = nMaxDepth+1;
                    if (uiItems[i].gameObject.name.Equals("Tittle"))
                        continue;
                    uiItems[i].enabled = true;
                }
                m_Texture.depth = nMaxDepth;
                m_Texture.enabled = true;
                transform.localPosition = m_startPos;
            }
            else
            {
                m_Texture.mainTexture = m_ChangeDisable;
                UIWidget[] uiItems = GetComponentsInChildren<UIWidget>();
                for (int i = 0; i < uiItems.Length; i++)
                {
                    uiItems[i].depth = nMinDepth+1;
                    if (uiItems[i].gameObject.name.Equals("Tittle"))
                        continue;
                    uiItems[i].enabled = false;
                }
                m_Texture.depth = nMinDepth;
                m_Texture.enabled = true;
                transform.localPosition = m_subPos;
            }
        }
    }
}
