/*
 * Plain data holder for a puzzle's piece count, pieces placed, pieces scattered and progress
 * value. It is filled either through its properties or all at once by the four-argument
 * constructor.
 */
using UnityEngine;

public class PuzzleInfo 
{
    public int pieceCount { get; set; }
    public int piecesPlaced { get; set; }
    public int piecesScattered { get; set; }
    public float puzzleProgress { get; set; }

    public PuzzleInfo() { }

    public PuzzleInfo(int _pieceCount, int _piecesPlaced, int _piecesScattered, float _puzzleProgress)
    {
        pieceCount = _pieceCount;
        piecesPlaced = _piecesPlaced;
        piecesScattered = _piecesScattered;
        puzzleProgress = _puzzleProgress;
    }
}
