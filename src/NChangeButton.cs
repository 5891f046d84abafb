/*
 * A toggle button. Each click flips isSelect, whose setter swaps m_Texture between the two
 * textures, then sends onClickFunction with this component to onHandleObjct, or upwards through
 * the parents when none is set.
 */
using UnityEngine;

public class NChangeButton : MonoBehaviour
{

	public void OnClickChange_Item()
	{
		if (this.onClickFunction.Length == 0)
		{
			return;
		}
		this.isSelect = !this.isSelect;
		if (this.onHandleObjct)
		{
			this.onHandleObjct.SendMessage(this.onClickFunction, this);
		}
		else
		{
			this.SendMessageUpwards(this.onClickFunction, this);
		}
	}

    public bool isSelect
    {
        get
        {
            return this._isSelect;
        }
		set
		{
			this._isSelect = value;
			// With either texture missing, only the flag changes.
			if (this.m_ChangeEnable == null ||this.m_ChangeDisable == null)
			{
				return;
			}
			if (this._isSelect)
			{				
				m_Texture.mainTexture = m_ChangeEnable;
			}
			else
			{
				m_Texture.mainTexture = m_ChangeDisable;
			}
		}
    }

    public MonoBehaviour onHandleObjct;

    public string onClickFunction = "OnSelect";

    public Texture m_ChangeEnable;

    public Texture m_ChangeDisable;

    public UITexture m_Texture;
       
    private bool _isSelect = true;
}
