// Stand-in for FingerGestures, the touch-gesture plug-in, which is not available here. Put on an
// object in the scene, it reads the pointer each frame: holding button 0 and moving raises the
// finger-move events, and a release after a mostly level drag also raises a swipe.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    public enum SwipeDirection
    {
        Right,
        Left,
    }

    public delegate void SwipeEventHandler(int fingerIndex, Vector2 startPos, SwipeDirection direction, float velocity);
    public delegate void FingerMoveEventHandler(int fingerIndex, Vector2 fingerPos);

    public static event SwipeEventHandler OnSwipe;
    public static event FingerMoveEventHandler OnFingerMoveBegin;
    public static event FingerMoveEventHandler OnFingerMove;
    public static event FingerMoveEventHandler OnFingerMoveEnd;

    private float minSwipeDistance = 50f;

    private Vector2 startPos;
    private Vector2 lastPos;
    private float startTime;

    void Update()
    {
        Vector2 pos = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            startPos = lastPos = pos;
            startTime = Time.time;
            if (OnFingerMoveBegin != null) OnFingerMoveBegin(0, pos);
        }
        else if (Input.GetMouseButton(0) && (pos - lastPos).magnitude > 0)
        {
            lastPos = pos;
            if (OnFingerMove != null) OnFingerMove(0, pos);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (OnFingerMoveEnd != null) OnFingerMoveEnd(0, pos);
            Vector2 move = pos - startPos;
            if (System.Math.Abs(move.x) >= minSwipeDistance && System.Math.Abs(move.x) > 2 * System.Math.Abs(move.y) && OnSwipe != null)
            {
                OnSwipe(0, startPos, move.x < 0 ? SwipeDirection.Left : SwipeDirection.Right, System.Math.Abs(move.x) / System.Math.Max(Time.time - startTime, Time.deltaTime));
            }
        }
    }
}
