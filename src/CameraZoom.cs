/*
 * Shows an enlarged inset view of the puzzle piece being dragged. Catch and release messages,
 * subscribed while the component is enabled, set or clear activePiece and record the horizontal
 * screen position of the grab. Every frame, Update picks the left or right inset on the side
 * opposite that grab and grows or shrinks the camera viewport toward it. While a piece is held, it
 * also centres the camera over the piece's collider at a z depth that Start chooses from the
 * difficulty.
 */
using System;
using UnityEngine;

public enum CameraPosition
{
    Right,
    Left,
    Center
}

public class CameraZoom : MonoBehaviour
{

    private GameObject activePiece;
    private Rect r;
    private float rHeight;
    private float rWidth;
    private float borderTollerance;
    private Boolean onBorderX;
    private Boolean onBorderY;
    private Rect centerZoomPosition;
    private Rect rightZoomPosition;
    private Rect leftZoomPosition;
    private float originalPiecePosition;
    /// <summary>
    /// Camera z used while following a piece. Start overrides it for difficulty ids 1 to 3; any
    /// other id keeps this -1.
    /// </summary>
    private float zoomLevel = -1;
    private float side = 0.28f;
    private float multi = 1.5f;
    private float cameraAppearSpeed = .25f;
    private float cameraFingerDistance = 1.5f;

    private void Start()
    {
        switch (GameState.ActualDiffucultyLevelId)
        {
            case (1):
                zoomLevel = -1.25f;
                break;
            case (2):
                zoomLevel = -1.2f;
                break;
            case (3):
                zoomLevel = -1f;
                break;
            default:
                break;
        }

        if (ResourcesManager.GetDeviceType() == DeviceTypes.Phone)
        {
            cameraFingerDistance = .15f;
        }
        else if (ResourcesManager.GetDeviceType() == DeviceTypes.Tablet)
        {
            cameraFingerDistance = .2f;
        }

        rHeight = this.side;
        rWidth = (PositionHelper.WidthHeightX * this.side);
        // Rect takes x, y, width, height. Each inset is therefore 0.28 of the screen wide and
        // PositionHelper.WidthHeightX times 0.28 high, with its bottom edge at mid-screen in
        // viewport units. The right inset starts at 0.72, so it ends exactly at the right edge
        // (0.72 + 0.28 = 1).
        centerZoomPosition = new Rect(0.388f, .5f, rHeight, rWidth);
        rightZoomPosition = new Rect(0.72f, .5f, rHeight, rWidth);
        leftZoomPosition = new Rect(0.002f, .5f, rHeight, rWidth);
        r = this.centerZoomPosition;
    }

    private void Update()
    {
        // The rect is reassigned every frame, even with no piece held, so the shrink animation
        // keeps running after a release.
        this.gameObject.camera.rect = setCameraZoomPosition(activePiece != null);

        // Only x and y follow the piece. z stays at zoomLevel, so the view distance is constant
        // during a drag.
        if (activePiece != null)
            this.transform.position = new Vector3
                (
                    activePiece.collider.bounds.center.x,
                    activePiece.collider.bounds.center.y,
                    zoomLevel
                );
    }

    /// <summary>
    /// Returns the viewport rect for one frame of the appear or disappear animation. The position
    /// snaps to the target corner at once; only the size eases. When showing, each frame closes 25%
    /// of the gap: a width of 0 heading to 0.28 goes 0.07, then 0.1225, then about 0.162. When
    /// hiding, Lerp(0, current, 0.25) keeps a quarter of the current size: 0.28, 0.07, 0.0175,
    /// shrinking toward zero.
    /// </summary>
    private Rect makeCameraVisibile(Boolean gotoVisible, Rect visiblePosition)
    {
        if (gotoVisible)
        {
            // A target with zero height gets depth -2, the same as hiding; any other target gets
            // depth 0. Unity renders cameras in ascending depth order, so depth decides which
            // camera draws on top.
            if (visiblePosition.height == 0f)
                this.camera.depth = -2;
            else
                this.camera.depth = 0;

            return new Rect(visiblePosition.xMin, visiblePosition.yMin,
                Mathf.Lerp(this.gameObject.camera.rect.width, visiblePosition.width, this.cameraAppearSpeed),
                Mathf.Lerp(this.gameObject.camera.rect.height, visiblePosition.height, this.cameraAppearSpeed));
        }
        this.camera.depth = -2;
        return new Rect(visiblePosition.xMin, visiblePosition.yMin,
                Mathf.Lerp(0, this.gameObject.camera.rect.width, this.cameraAppearSpeed),
                Mathf.Lerp(0, this.gameObject.camera.rect.height, this.cameraAppearSpeed));
    }

    private Rect setCameraZoomPosition(Boolean gotoVisible)
    {
        // A recorded grab value above .5 puts the inset on the left; anything else puts it on the
        // right, including the initial 0 before any grab. The value is kept after release, so the
        // inset shrinks on the same side where it grew.
        if (originalPiecePosition > .5)
            return makeCameraVisibile(gotoVisible, leftZoomPosition);
        return makeCameraVisibile(gotoVisible, rightZoomPosition);
    }

    private Rect zoomPositioning(Rect _r)
    {
        Debugger.AddLog("---------------------------------------");
        Debugger.AddLog(this.camera.pixelRect.yMin + " & " + Input.mousePosition.y + " > " + (this.camera.pixelWidth / 2));
        Debugger.AddLog("Camera dis: " + this.cameraFingerDistance);
        Debugger.AddLog(" Quindi: " + (PositionHelper.base1ConversionY(this.camera.pixelRect.yMin - Input.mousePosition.y) < this.cameraFingerDistance));
        
        if (this.camera.pixelRect.yMin <= 0)
        {
            Debugger.AddLog("Stop y");
            r.y = 0;
        }

        else if (this.camera.pixelRect.yMin + this.camera.pixelHeight >= Screen.height)
        {
            Debugger.AddLog("Stop y ->");
            r.y = 1f - PositionHelper.base1ConversionY(this.camera.pixelHeight);
        }

        else
            r.y = PositionHelper.base1ConversionY(Input.mousePosition.y) + this.cameraFingerDistance;

        if (this.camera.pixelRect.xMin <= 0)
        {
            Debugger.AddLog("Stop x");
            r.x = 0;
        }

        else if (this.camera.pixelRect.xMin + this.camera.pixelWidth >= Screen.width)
        {
            Debugger.AddLog("Stop x ->");
            r.x = 1f - PositionHelper.base1ConversionX(this.camera.pixelWidth);
        }

        else
            r.x = PositionHelper.base1ConversionX(Input.mousePosition.x) - PositionHelper.base1ConversionX(this.camera.pixelWidth / 2);
        
        if (PositionHelper.base1ConversionY(this.camera.pixelRect.yMin - Input.mousePosition.y) > this.cameraFingerDistance)
        {
            r.y = PositionHelper.base1ConversionY(Input.mousePosition.y) + this.cameraFingerDistance;
        }
        
        if (this.camera.pixelRect.xMin == 0 && Input.mousePosition.x > this.camera.pixelWidth / 2)
        {
            r.x = PositionHelper.base1ConversionX(Input.mousePosition.x) - PositionHelper.base1ConversionX(this.camera.pixelWidth / 2);
        }
        else if (this.camera.pixelRect.xMax == Screen.width)
        {
            if (Input.mousePosition.x < (Screen.width - this.camera.pixelWidth / 2))
            {
                r.x = PositionHelper.base1ConversionX(Input.mousePosition.x) - PositionHelper.base1ConversionX(this.camera.pixelWidth / 2);
            }
        }

        return r;
    }

    private Rect __zoomPositioning(Rect _r)
    {
        if (PositionHelper.base1ConversionX(Input.mousePosition.x) > .5f)
        {
            r.x = PositionHelper.base1ConversionX(Input.mousePosition.x) - PositionHelper.base1ConversionX(this.camera.pixelHeight / 2) - this.cameraFingerDistance;
        }
        else
        {
            r.x = PositionHelper.base1ConversionX(Input.mousePosition.x) - PositionHelper.base1ConversionX(this.camera.pixelHeight / 2) + this.cameraFingerDistance;
        }

        if (PositionHelper.base1ConversionY(Input.mousePosition.y) > .5f)
        {
            r.y = PositionHelper.base1ConversionY(Input.mousePosition.y) - PositionHelper.base1ConversionY(this.camera.pixelWidth / 2) - this.cameraFingerDistance;
        }
        else
        {
            r.y = PositionHelper.base1ConversionY(Input.mousePosition.y) - PositionHelper.base1ConversionY(this.camera.pixelWidth / 2) + this.cameraFingerDistance;
        }

        return r;
    }

    

    #region Event

    private void OnPieceCatched(GameObject piece)
    {
        this.activePiece = piece;
        // The grab position is recorded only here, so the inset side stays fixed for the whole
        // drag even if the piece crosses the screen.
        this.originalPiecePosition = PositionHelper.base1ConversionX(Input.mousePosition.x);
    }
    
    private void OnPieceReleased(GameObject piece)
    {
        // Clearing the piece stops the camera from following it and makes Update start shrinking
        // the inset.
        this.activePiece = null;
    }
    #endregion
    #region Register event management
    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the pair balanced when the component
    /// is toggled. A freshly built Callback still removes the earlier one, because C# delegates are
    /// equal when their target and method match.
    /// </summary>
    private void OnEnable()
    {
        AddListeners();
    }
    private void OnDisable()
    {
        Messenger<GameObject>.RemoveListener(RegisteredEvents.puzzle_piece_catched.ToString(),
                                           new Callback<GameObject>(OnPieceCatched));
        Messenger<GameObject>.RemoveListener(RegisteredEvents.puzzle_piece_released.ToString(),
                                           new Callback<GameObject>(OnPieceReleased));
    }

    private void AddListeners()
    {


        Messenger<GameObject>.AddListener(RegisteredEvents.puzzle_piece_catched.ToString(),
                                           new Callback<GameObject>(OnPieceCatched));
        Messenger<GameObject>.AddListener(RegisteredEvents.puzzle_piece_released.ToString(),
                                           new Callback<GameObject>(OnPieceReleased));


    }
    #endregion

}
