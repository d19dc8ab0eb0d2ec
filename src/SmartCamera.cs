/*
 * Records the first Camera's position at Start and moves that camera back to it on a camera_reset
 * message. MoveCamera pans the same camera by the change in a tracked position between calls.
 */
using UnityEngine;


public class SmartCamera : MonoBehaviour
{
	private float inputX;
	private float inputY;
	private float lastDeltaZoom = 0.0f;
	private float deltaZoom = 0.0f;
	public float minZoomIn = -5.0f;
	public float maxZoomOut = -1.5f;
	
	private float swipeSpeed =  0.05f;
	public float cameraMoveSpeed = 0.8f;
	
	private Vector3 prevPosition = Vector3.zero;
	private Vector3 startPosition;
	
	// Use this for initialization
	void Start ()
	{
		startPosition = (Object.FindObjectOfType(typeof(Camera)) as Camera).transform.position;
	}
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void MoveCamera(Vector3 actualPos, bool isStartDrag)
	{
		if(isStartDrag)
		{
			// Starting a drag makes diff zero, so the camera does not jump. Example: prev (10,0,0)
			// and actual (14,0,0) give diff (4,0,0), a move of (3.2,0,0) at speed 0.8.
			prevPosition = actualPos;
		}
			
		Vector3 diff = actualPos - prevPosition;
		
		Camera _camera = Object.FindObjectOfType(typeof(Camera)) as Camera;
		
		_camera.transform.position += diff * cameraMoveSpeed;
		
		prevPosition = actualPos;
	}
	
	/// <summary>
	/// Puts the camera back where it stood at Start.
	/// </summary>
	void ResetCamera()
	{
		Camera _camera = Object.FindObjectOfType(typeof(Camera)) as Camera;
		
		_camera.transform.position = startPosition;
	}
	
	void OnEnable()
	{
		Messenger.AddListener(RegisteredEvents.camera_reset.ToString(), ResetCamera);
	}
	void OnDisable()
	{
		Messenger.RemoveListener(RegisteredEvents.camera_reset.ToString(), ResetCamera);
	}
}
