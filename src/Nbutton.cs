/*
 * Click relay: sends onClickFunction with this component to onHandleObjct, or up the parents when
 * unset, then plays the click sound.
 */
using UnityEngine;

public class Nbutton : MonoBehaviour
{	
	public void onClick_Item()
	{
		if (this.onClickFunction.Length == 0)
		{
			return;
		}
		if (this.onHandleObjct)
		{
			this.onHandleObjct.SendMessage(this.onClickFunction, this);	
		}
		else
		{
			this.SendMessageUpwards(this.onClickFunction, this);		
		}
        UIManager.singleton.playClickSound();
      }

    public MonoBehaviour onHandleObjct;

    public string onClickFunction = "onClick";
}
