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
	
	// Use this for initialization
	void Start ()
	{
	
	}
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Pans the camera by the pointer movement since the last call, times cameraMoveSpeed; a diff
	/// of (10,0,0) moves it 8. A start call resets the reference, so it moves zero.
	/// </summary>
	void MoveCamera(Vector3 actualPos, bool isStartDrag)
	{
		if(isStartDrag)
		{
			prevPosition = actualPos;
		}
			
		Vector3 diff = actualPos - prevPosition;
		
		Camera _camera = Object.FindObjectOfType(typeof(Camera)) as Camera;
		
		_camera.transform.position += diff * cameraMoveSpeed;
		
		prevPosition = actualPos;
	}
	
	void OnEnable()
	{
	}
	void OnDisable()
	{
	}
}
