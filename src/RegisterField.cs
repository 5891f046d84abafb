/*
 * Draws four stacked IMGUI text fields anchored to this object's screen position, each limited to
 * 25 characters, with the last two masked by '*'.
 */
using UnityEngine;
/**
 * 世界坐标的TextField
 * */
public class RegisterField : MonoBehaviour {
	//输入框，每次偏移量(调整距离)
	public float offset=0.05f;
	public string usernameText= string.Empty;
	public string actornameText= string.Empty;
	public string passwordText= string.Empty;
	public string passwordOKText= string.Empty;
	//默认调整输入框相对得世界位置
	public Rect rect = new Rect(-0.1f,-0.02f,0.2f,0.04f);
	
	//10.得到相对视口相对世界位置
	protected Rect getRect(){
		// rect is in viewport fractions, and y is flipped for GUI coordinates. On an 800×600
		// camera with the object at viewport (0.5,0.5), the first field is 160×24 at (320,288),
		// and offset 0.05 puts each next field 30 pixels lower.
		Vector3 vp = UIManager.singleton.UICamera.WorldToViewportPoint(transform.position);
		int sw = Camera.main.pixelWidth;
		int sl = Camera.main.pixelHeight;
		return new Rect( 
				(vp.x + rect.x) * sw,
				(1 - vp.y + rect.y) * sl,
				rect.width * sw,
				rect.height * sl
			);
	}
	
	private void OnGUI(){
		if(!enabled)return;
		Rect r = getRect();
		usernameText = GUI.TextField(r,usernameText,25,UIManager.singleton.guiSkin.textField);
		r.y += offset * Camera.main.pixelHeight;
		actornameText = GUI.TextField(r,actornameText,25,UIManager.singleton.guiSkin.textField);
		r.y += offset * Camera.main.pixelHeight;
		passwordText = GUI.PasswordField(r,passwordText,"*"[0],25,UIManager.singleton.guiSkin.textField);
		r.y += offset * Camera.main.pixelHeight;
		passwordOKText = GUI.PasswordField(r,passwordOKText,"*"[0],25,UIManager.singleton.guiSkin.textField);
		
	}
}
