using UnityEngine;

/// <summary>
/// Attach this script to a camera to have it sync its viewport rectangle to the activity of the dynamically set points.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	private Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null)
			sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Screen Y grows upward, so the rect's bottom comes from bottomRight. Example:
			// tl=(100,500), br=(300,200) on 800x600 gives (0.125, 0.333, 0.25, 0.5).
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// The orthographic size scales with the viewport height, so content keeps its
			// on-screen scale.
			float abs = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != abs) mCam.orthographicSize = abs;
		}
	}
}
