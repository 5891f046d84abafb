/*
 * Acts as a virtual joystick. Touch down places the control, or its centerButton knob, at the
 * touch point on a plane through the control. Moves compute a direction scaled so the rim at range
 * has length 1, and touch up resets everything. direction and deltaPosition are public so that
 * receivers of the begin, move and end messages, which carry this component as argument, can read
 * them.
 */
using UnityEngine;

/**
 * 操作杆
 * */
public class MovementButton3d : MonoBehaviour {
	
	//5.在物体相对初始点move偏移量允许范围
	public float range=1;
	public bool autoSetPosByTouchDown=true;
	public Transform centerButton;
	private Vector3 _originalPos;
	[System.NonSerialized()]
	public Vector3 direction;
	[System.NonSerialized()]
	public Vector3 deltaPosition;
	public MonoBehaviour onHandleObjct;
	public string onMovementFunction="onMove";
	public string onMovementBeginFunction="onMoveBegin";
	public string onMovementEndFunction="onMoveEnd";

	//8.Awake初始化
	private void Awake(){
		_originalPos = transform.localPosition; //获取初始位置
		if(centerButton==null){
			// A child named centerButton is used as the knob when none is assigned, and it stays
			// hidden until a touch.
			centerButton = transform.Find("centerButton");
		}
		//获取中心操作目标如果是有效对象，则禁用渲染
		if(centerButton){
			centerButton.GetComponent<Renderer>().enabled = false;
		}
	}
	
	//1.OnTouchDown必须是protected
	protected void onTouchDown(Touch touch){ 
		Ray ray = TouchInput.ray; //获取触发摄象机到实际用户屏幕点相交的射线
		//在当前物体对象位置上建立一个PLANE
		Plane plane = new Plane(transform.forward,transform.position);
		float distance = 0;
		if(plane.Raycast(ray,out distance)){ //如果射线和平面相交
			//防止突变
			direction = Vector3.zero;
			deltaPosition = Vector3.zero;
			if(autoSetPosByTouchDown){
				transform.position = ray.GetPoint(distance); //计算获得物体在平面的点
				if(centerButton){ //如果图标有效，设置跟踪对象的位置以及打开跟踪对象的显示
					centerButton.position = transform.position;
					centerButton.GetComponent<Renderer>().enabled = true;
				}
			}else if(centerButton){ //如果不是自动设置，当鼠标或者手指按下则设置与按下点相关联
				centerButton.position = ray.GetPoint(distance);
				centerButton.GetComponent<Renderer>().enabled = true;
			}
		}else{
			//never
			throw new System.Exception();
		}
		sendMovementBeginMessage(); //向外部广播movement的开始
	}
	
	//2. move must is protected
	protected void onTouchMove(Touch touch){

		//也是根据触发摄象机到用户交互实际物理设备的射线和物体平面获得交点
		Ray ray = TouchInput.ray;
		Plane plane = new Plane(transform.forward,transform.position);
		float distance = 0;
		if(plane.Raycast(ray,out distance)){ 
			//6.计算偏移量
			Vector3 lastDirection = direction;
			//计算新的偏移量向量
			Vector3 hitPoint = ray.GetPoint(distance);
			direction  = hitPoint - transform.position;

			//长度转换区
			direction /= range;

			//计算差量向量
			deltaPosition = direction - lastDirection;
			// deltaPosition is taken before clamping, so it can exceed the unit range. Past the
			// rim the direction is normalized and the knob is held on the rim: with range 1, a hit
			// 2 units right gives direction (1,0,0) and puts the knob 1 unit right.
			if(direction.magnitude > 1){
				direction.Normalize();
				hitPoint = transform.position + direction * range;
			}
			
			//改变跟踪物体的设置，跟踪点变化
			if(centerButton){
				centerButton.position= hitPoint;
			}
		}else{
			//never!
			throw new System.Exception();
		}
		sendMovementMessage();//向外部广播由于移动引起的movement变化
	}
	
	//3. up must is protected
	protected void onTouchUp(Touch touch){
		transform.localPosition = _originalPos; //还原初始化数值
		if(centerButton){
			centerButton.GetComponent<Renderer>().enabled = false;//禁用操作杆跟随对象的渲染
		}	
		// deltaPosition is not reset here and keeps its last value.
		direction = Vector3.zero; //清空方向
		sendMovementMessage();//传递点击结束的方向为0，其他movement信息在move时已经发送
		sendMovementEndMessage();//广播movement结束
	}
	
	//2 OnMove
	private void sendMovementMessage(){
		// An empty function name disables the message. With no onHandleObjct, the message goes up
		// the parent chain.
		if(onMovementFunction.Length == 0 ) return;
		if(onHandleObjct){
			onHandleObjct.SendMessage(onMovementFunction,this);
		}else{
			SendMessageUpwards(onMovementFunction,this);	
		}
		
	}
	
	//1.Touch Down
	private void sendMovementBeginMessage(){
		if(onMovementBeginFunction.Length == 0 ) return;
		if(onHandleObjct){
			onHandleObjct.SendMessage(onMovementBeginFunction,this);
		}else{
			SendMessageUpwards(onMovementBeginFunction,this);	
		}
		
	}
	
	//3.Touch Up
	private void sendMovementEndMessage(){
		if(onMovementEndFunction.Length == 0 ) return;
		if(onHandleObjct){
			onHandleObjct.SendMessage(onMovementEndFunction,this);
		}else{
			SendMessageUpwards(onMovementEndFunction,this);	
		}
	}
}
