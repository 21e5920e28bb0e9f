using UnityEngine;

/// <summary>
/// Attaching this script to a camera will make it always cover the specified region of the other camera.
/// Use case: you have a camera that draws the game, and you want the game's UI to use a separate target aspect.
/// As such, you can't use Screen.width / Screen.height for 2D UI work. You want it to look proper regardless of the camera's aspect ratio.
/// Attaching a UICamera and UIRoot to the camera and UIViewport to another camera will achieve this effect.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// x comes from topLeft and y from bottomRight because screen y grows upward. Width and
			// height are positive only while topLeft stays left of and above bottomRight.
			Rect rect = new Rect(v0.x / Screen.width, v1.y / Screen.height,
				(v1.x - v0.x) / Screen.width, (v0.y - v1.y) / Screen.height);

			// The ortho size follows the rect's normalized height. For example, fullSize 1 with a
			// rect half the screen tall gives size 0.5.
			float scale = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != scale) mCam.orthographicSize = scale;
		}
	}
}
