/*
 * A toggle switch. Each click flips isSelect and sends onClickFunction with this component to
 * onHandleObjct or up the parents. The setter tweens slideButton over 0.05 seconds to the local
 * position of the select or unselect marker.
 */
using UnityEngine;

public class NSlideButton :MonoBehaviour
{
	public void OnClickSlide_Item()
	{
		if (onClickFunction.Length == 0)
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
			// Without both markers, only the flag changes.
			if (selectTransform == null || unselectTransform == null)
			{
				return;
			}
			if (this._isSelect)
			{				
				TweenPosition.Begin(slideButton, 0.05f, selectTransform.transform.localPosition);
			}
			else
			{				
				TweenPosition.Begin(slideButton, 0.05f, unselectTransform.transform.localPosition);
			}
		}
    }

    public MonoBehaviour onHandleObjct;

    public string onClickFunction = "OnSelect";

    public GameObject slideButton;

    public Transform selectTransform;

    public Transform unselectTransform;
      
    private bool _isSelect = true;
}
