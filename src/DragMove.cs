/*
 * Moves MoveT across the ground plane as the view is dragged, taking the drag direction from the
 * camera's orientation. OnDrag turns the drag delta into a world offset, drops its height through
 * scale, then turns it into MoveT's local axes before translating.
 */
using UnityEngine;

/// <summary>
/// 滑动功能代码
/// </summary>
public class DragMove : MonoBehaviour {
	/// <summary>
	/// 要滑动的物体
	/// </summary>
	public Transform MoveT;
	public Vector3 scale = new Vector3(1f,0f,1f);
	public Camera mainCamera;
	
	void Awake() {
		if(mainCamera==null)
			mainCamera = Camera.main;
	}

	void OnDrag(Vector2 delta) {
		if ( MoveT != null) 
		{
			if(mainCamera==null)
				mainCamera = Camera.main;
			// A drag of (100, 0) becomes (-1, 0, 0), one camera-space unit to the side, read as a
			// point before subtracting the camera's own position.
			var moveVector = new Vector3(-delta.x / 100, 0/100, delta.y / 100);

			//物体当前位置
			var pos = mainCamera.cameraToWorldMatrix.MultiplyPoint(Vector3.zero);
			//我们要到达的位置
			var newPos = mainCamera.cameraToWorldMatrix.MultiplyPoint(moveVector);
			// Keeping the camera's height means only horizontal movement survives the subtraction.
			newPos = new Vector3(newPos.x, pos.y, newPos.z);

			//我们将要移动的距离
			var newPosition = newPos - pos;

			newPosition.Scale(scale);
			// Translate works in MoveT's own space by default, so the world offset is expressed in
			// local axes first.
			var localOffset = MoveT.worldToLocalMatrix.MultiplyVector(newPosition);
			MoveT.Translate(localOffset);
        }
        else
        {
			Debug.LogError("不要逗我，没有指定滑动目标");
        }
	}
}
