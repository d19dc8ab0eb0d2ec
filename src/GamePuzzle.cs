using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The jigsaw: cuts the level's picture into size.x by size.y pieces and scatters them; a piece
/// dropped within placePrecision per cent of a piece's width of its home snaps there. Pieces and
/// the pointer are in screen pixels; each piece is named by its home.
/// </summary>
public class GamePuzzle : MonoBehaviour
{
    public bool showLines;
    public bool showImage;
    public Vector2 size;
    public int placePrecision;
    public string topLeftPiece;

    private GameLevel level;
    private Texture2D image;
    private List<GameObject> pieces = new List<GameObject>();
    private List<GameObject> placedPieces = new List<GameObject>();
    private Dictionary<GameObject, Vector3> homes = new Dictionary<GameObject, Vector3>();
    private GameObject activePiece;
    private Vector3 catchOffset;
    private float pieceWidth;
    // Time spent in Playng since the level was laid out, so pauses are left out.
    private float playTime;
    private bool isToReset;

    public void SetCustomLevel(GameLevel gameLevel)
    {
        level = gameLevel;
        // Sets the grid, the precision and the time limit, and sends set_timer.
        this.LoadDifficultyLevelSettings();
        image = DataManager.ReadTextureFromFile(GameSettingsManager.GetLevelImagePath(level));
        layOutPieces();
    }

    void Update()
    {
        // A reset is laid out a frame later, once every listener of level_reset has cleared.
        if (isToReset)
        {
            isToReset = false;
            SetCustomLevel(level);
        }

        if (GameState.ActualGameStatus != GameStates.Playng)
        {
            return;
        }

        playTime += Time.deltaTime;
        if (activePiece == null)
        {
            if (Input.GetMouseButtonDown(0))
                catchPiece(Input.mousePosition);
            return;
        }

        activePiece.transform.position = Input.mousePosition + catchOffset;
        if (!Input.GetMouseButton(0))
            releasePiece();
    }

    /// <summary>
    /// The board keeps the picture's proportions within 60% of the screen's width and 70% of its
    /// height, centred.
    /// </summary>
    private void layOutPieces()
    {
        foreach (GameObject piece in pieces)
            Destroy(piece);
        pieces.Clear();
        placedPieces.Clear();
        homes.Clear();
        activePiece = null;

        int columns = (int)size.x;
        int rows = (int)size.y;
        float ratio = level.Width > 0 && level.Height > 0 ? (float)level.Width / level.Height : 1f;
        float boardWidth = Mathf.Min(Screen.width * 0.6f, Screen.height * 0.7f * ratio);
        float boardHeight = boardWidth / ratio;
        pieceWidth = boardWidth / columns;
        float pieceHeight = boardHeight / rows;
        Vector3 corner = new Vector3((Screen.width - boardWidth) / 2, (Screen.height - boardHeight) / 2, 0);

        for (int row = 0; row < rows; row++)
        {
            for (int column = 0; column < columns; column++)
            {
                Vector3 home = corner + new Vector3((column + 0.5f) * pieceWidth, (row + 0.5f) * pieceHeight, 0);
                GameObject piece = new GameObject("Piece " + (int)home.x + "," + (int)home.y);
                piece.AddComponent<BoxCollider>();
                // Each piece shows its own part of the picture.
                UITexture part = piece.AddComponent<UITexture>();
                part.mainTexture = image;
                part.uvRect = new Rect((float)column / columns, (float)row / rows, 1f / columns, 1f / rows);
                piece.transform.parent = transform;
                piece.transform.localScale = new Vector3(pieceWidth, pieceHeight, 1);
                piece.transform.position = scatter(home, pieceHeight);
                pieces.Add(piece);
                homes[piece] = home;
            }
        }

        playTime = 0;
        sendInfo();
    }

    private Vector3 scatter(Vector3 home, float pieceHeight)
    {
        Vector3 position;
        do
        {
            position = new Vector3(Random.Range(pieceWidth / 2, Screen.width - pieceWidth / 2),
                                   Random.Range(pieceHeight / 2, Screen.height - pieceHeight / 2),
                                   0);
        }
        while ((position - home).magnitude < pieceWidth);
        return position;
    }

    /// <summary>
    /// The last laid piece lies on top, so it is the one caught where pieces overlap.
    /// </summary>
    private void catchPiece(Vector3 pointer)
    {
        for (int i = pieces.Count - 1; i >= 0; i--)
        {
            if (!placedPieces.Contains(pieces[i]) && pieces[i].collider.bounds.Contains(pointer))
            {
                activePiece = pieces[i];
                catchOffset = activePiece.transform.position - pointer;
                Messenger<GameObject>.Invoke(RegisteredEvents.puzzle_piece_catched.ToString(), activePiece);
                return;
            }
        }
    }

    private void releasePiece()
    {
        GameObject piece = activePiece;
        activePiece = null;
        Messenger<GameObject>.Invoke(RegisteredEvents.puzzle_piece_released.ToString(), piece);

        if ((piece.transform.position - homes[piece]).magnitude > pieceWidth * placePrecision / 100f)
            return;

        piece.transform.position = homes[piece];
        placedPieces.Add(piece);
        Messenger<GameObject>.Invoke(RegisteredEvents.puzzle_piece_placed.ToString(), piece);
        sendInfo();

        if (placedPieces.Count == pieces.Count)
        {
            GameState.ResolvedTime = playTime;
            Messenger<GameLevel, int>.Invoke(RegisteredEvents.level_completed.ToString(), level, placedPieces.Count);
        }
    }

    private void sendInfo()
    {
        Messenger<PuzzleInfo>.Invoke(RegisteredEvents.puzzle_info_update.ToString(),
                                     new PuzzleInfo(pieces.Count, placedPieces.Count, pieces.Count - placedPieces.Count, 100f * placedPieces.Count / pieces.Count));
    }

    private void OnLevelReset()
    {
        isToReset = level != null;
    }

    void OnEnable()
    {
        Messenger.AddListener(RegisteredEvents.level_reset.ToString(), OnLevelReset);
    }

    void OnDisable()
    {
        Messenger.RemoveListener(RegisteredEvents.level_reset.ToString(), OnLevelReset);
    }
}
