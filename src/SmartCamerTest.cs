/*
 * Debug helper for pinch zoom: it moves the first Camera found along z by the change in distance
 * between two touches and writes the values to this object's GUIText.
 */
using UnityEngine;

public class SmartCamerTest : MonoBehaviour 
{
	Vector2 prevDist = new Vector2(0,0);
	float actualDist = 0;
	float mag = 0;
	float maxDist = 20;
	float minDist = 0;
	Vector3 zoomDist = new Vector3();
	Transform target;
    // Update is called once per frame
    void Update () 
    {
       	float deltaDist = 0.0f;

        if (Input.touchCount == 2)
        {
            // Store both touches.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

           	Vector2 touchDeltaDist = touchZero.position - touchOne.position; 
            // Find the position in the previous frame of each touch.
			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            // Each touch's previous position is its current position minus its frame delta.
            // Example: touches 200 pixels apart now and 180 apart before give deltaDist 20, so the
            // camera moves 20 units along z.
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the difference in the distances between each frame.
         	deltaDist = touchDeltaDist.magnitude - (touchZeroPrevPos - touchOnePrevPos).magnitude;

			Camera _camera = Object.FindObjectOfType(typeof(Camera)) as Camera;
			
			guiText.text = "Delta:  "+ deltaDist.ToString() + System.Environment.NewLine;
			
			guiText.text += "Camera: " + _camera.transform.position.ToString() + System.Environment.NewLine;
			
			
			_camera.transform.position += new Vector3(0, 0, deltaDist);
			
			guiText.text += "C + D:  " + _camera.transform.position.ToString() + System.Environment.NewLine;
        }
        else
        {
        	// With any other touch count the text is replaced, which clears the previous readout.
        	guiText.text =  "Touches: "+ Input.touchCount.ToString() + System.Environment.NewLine;
        }
    }


}
