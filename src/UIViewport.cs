using UnityEngine;

/// <summary>
/// Add this script to a camera with an orthographic projection to make it match the specified world coordinates.
///
/// +---+---+---+
/// |   | T |   |
/// +---+---+---+
/// | L |C=M| R |
/// +---+---+---+
/// |   | B |   |
/// +---+---+---+
/// </summary>

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// The UI camera that will be used to determine the size of objects.
	/// </summary>
	
	public Camera sourceCamera;

	/// <summary>
	/// Top-left and bottom-right reference points used to snap the viewport to.
	/// </summary>

	public Transform topLeft, bottomRight;

	/// <summary>
	/// The full size of the orthographic camera. 1 means 1 pixel equals 1 world unit.
	/// 0.5 means that 2 pixels occupy 1 world unit.
	/// </summary>

	public float fullSize = 1f;

	// Camera we'll be manipulating
	Camera mCam;

	/// <summary>
	/// Set initial values.
	/// </summary>

	void Start ()
	{
		// Runs once; if sourceCamera is left unassigned, Camera.main is used in its place.
		mCam = camera;
			
		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}

	/// <summary>
	/// Update the size and scale of the anchors.
	/// </summary>

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 p0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 p1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so bottomRight supplies rect.y and the height is p0.y - p1.y.
			// On a 1000x500 screen, p0 (100,400) and p1 (600,100) give rect (0.1, 0.2, 0.5, 0.6).
			Rect rect = new Rect(
				p0.x / Screen.width, p1.y / Screen.height,
				(p1.x - p0.x) / Screen.width, (p0.y - p1.y) / Screen.height);
			
			// The orthographic size shrinks with the share of screen height the rect covers.
			float sizeY = fullSize * rect.height;
			
			// Each value is written only when it differs from the current one.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != sizeY) mCam.orthographicSize = sizeY;
		}
	}
}
