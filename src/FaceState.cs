/// <summary>
/// Where a list item lies against the visible window: inside (FaceIn), before it (FaceOut_Left_Top),
/// after it (FaceOut_Right_Botton), or out with no side (FaceOut).
/// </summary>
public enum FaceState
{
	FaceIn,
	FaceOut,
	FaceOut_Left_Top,
	FaceOut_Right_Botton,
}
