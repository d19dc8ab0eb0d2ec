using UnityEngine;

/// <summary>
/// Attaching this script to a camera fits its viewport and orthographic size to the screen area between two world-space corners.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft, bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start()
    {
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Screen origin is bottom-left, so the bottom-right corner gives the bottom edge. E.g.
            // on a 1000x500 screen, tl (100,400) and br (600,100) give rect (0.1,0.2,0.5,0.6).
            Rect rect = new Rect(tl.x / Screen.width , br.y / Screen.height ,
                (br.x - tl.x) / Screen.width , (tl.y - br.y) / Screen.height );
            // A rect height of 0.6 with fullSize 1 gives size 0.6.
            float orthoSize = fullSize * rect.height;

            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != orthoSize)
                mCam.orthographicSize = orthoSize;
        }
    }
}
