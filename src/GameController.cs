/*
 * Runs a two-player timed match as a state machine driven from Update: wait for a Move press on
 * pad 0 or 1, show a 3-2-1 countdown, run the game timer and score display until it reaches zero,
 * fade to black, show the result and reload scene 0. Static fields (GameStart, EmptySpots, the
 * scores, GridBounds) are reachable from other scripts; Hazard changes the scores and calls
 * GetValidSpawnPoint, which picks from EmptySpots. EmptySpots is filled by FindEmptySpots only
 * when the countdown ends, so spawn lookups need that to have happened first. Start sizes
 * GridBounds from the A* grid graph and hides the match UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set true when the countdown reaches GO and false again in RestartGame.
    /// </summary>
    public static bool GameStart = false;
    /// <summary>
    /// Cell centres found free of colliders when the countdown ended; rebuilt by FindEmptySpots and
    /// replaced by a new empty list on restart.
    /// </summary>
    public static List<Vector2> EmptySpots = new List<Vector2>();

    /// <summary>
    /// Changed directly by Hazard and shown each frame while the match runs; nothing here stops
    /// them going negative when Leech subtracts.
    /// </summary>
    public static int Player1Score = 0;
    public static int Player2Score = 0;

    /// <summary>
    /// Only the size is set, in Start; the centre stays at the default origin and the z size is 0.
    /// </summary>
    public static Bounds GridBounds = new Bounds();

    public Text Player1ScoreText;
    public Text Player2ScoreText;
    public Text CountdownTimerText;
    public Text GameTimerText;
    public Text StartGameText;

    public Image FadeToBlackImage;
    public Text Player1WinsText;
    public Text Player2WinsText;
    public Text ItsADrawText;

    public GameObject ObstaclePrefab;

    /// <summary>
    /// HasStartedGame turns true on the first Move press, HasEndedGame once GameTimer reaches zero;
    /// RestartGame clears both.
    /// </summary>
    private bool HasStartedGame;
    private bool HasEndedGame;

    private const String GoText = "GO!";

    /// <summary>
    /// Match length in seconds, counted down only after the countdown has finished.
    /// </summary>
    public float GameTimer = 60;
    /// <summary>
    /// The countdown shows the floor of Timer, never below 1, so starting from 4 gives 3, 2, 1,
    /// then "GO!".
    /// </summary>
    private float Timer = 4;
    private bool IsCountingDown = true;

    /// <summary>
    /// Alpha change per frame, not per second, so each fade takes about 100 frames and its duration
    /// depends on frame rate.
    /// </summary>
    private float FadeRate = 0.01f;

    /// <summary>
    /// Seconds the result text stays up after the screen is fully black, before the scene reloads.
    /// </summary>
    private float EndGameTimer = 5;

    void Start()
    {
        // Construct the GridBounds from the GridGraph
        float nodeSize = AstarPath.active.data.gridGraph.nodeSize;
        float gridWidth = AstarPath.active.data.gridGraph.Width * nodeSize;
        float gridDepth = AstarPath.active.data.gridGraph.Depth * nodeSize;

        // The grid depth goes into the y size because this class works with positions on the x, y
        // plane.
        GridBounds.size = new Vector3(gridWidth, gridDepth, 0);

        // Turn off UI, but set the texts, so they're ready when the match begins
        {
            Player1WinsText.enabled = false;
            Player2WinsText.enabled = false;
            ItsADrawText.enabled = false;

            Player1ScoreText.enabled = false;
            Player2ScoreText.enabled = false;
            CountdownTimerText.enabled = false;

            // The cast binds before the division: GameTimer 60 gives 1 minute 0 seconds, shown as
            // 1:00; 75.4 truncates to 75, giving 1:15.
            int minutes = (int)GameTimer / 60;
            int seconds = (int)GameTimer - minutes * 60;

            GameTimerText.text = String.Format("{0:0}:{1:00}", minutes, seconds);
            GameTimerText.enabled = false;
        }
    }

    void Update()
    {
        {
            // Checked first so that after the match ends no countdown or timer logic runs; the
            // return below also skips drawing the empty spots.
            if (HasEndedGame)
            {
                Color c = FadeToBlackImage.color;

                // Fade to black
                if (c.a < 1.0f)
                {
                    c.a = c.a + FadeRate;
                    FadeToBlackImage.color = c;
                }
                // Finally show win text, wait and restart
                else
                {
                    // Ties, including 0 to 0, show the draw text; this runs every frame, but
                    // enabling the same text again changes nothing.
                    if (Player1Score > Player2Score)
                        Player1WinsText.enabled = true;
                    else if (Player2Score > Player1Score)
                        Player2WinsText.enabled = true;
                    else
                        ItsADrawText.enabled = true;

                    // With EndGameTimer starting at 5, the reload comes about five seconds after
                    // the fade completes.
                    if (EndGameTimer > 0)
                        EndGameTimer -= Time.deltaTime;
                    else
                        RestartGame();
                }

                return;
            }
            else
            {
                if (!HasStartedGame)
                {
                    // Re-evaluated each frame until either player presses Move, which starts the
                    // countdown on the next frame.
                    HasStartedGame = (InputManager.Instance.GetCompDevInputButton(CompDevInput.Move, 0, ButtonStateType.Down) ||
                                      InputManager.Instance.GetCompDevInputButton(CompDevInput.Move, 1, ButtonStateType.Down));
                }
                else
                {
                    if (IsCountingDown)
                    {
                        CountdownTimerText.enabled = true;
                        StartGameText.enabled = false;

                        // Trace: Timer 4 minus 0.5 gives 3.5, shown as 3; at 0.9 the floor of 0 is
                        // lifted to 1 by Max; once Timer is at or below 1 the else branch shows
                        // GO, about three seconds after the press.
                        if (Timer > 1)
                        {
                            Timer -= Time.deltaTime;

                            int intTimer = (int)Math.Max(Math.Floor(Timer), 1);
                            CountdownTimerText.text = intTimer.ToString();
                        }
                        else
                        {
                            // Runs once, because IsCountingDown is set false here and the match
                            // then stays in the timer branch.
                            Player1ScoreText.enabled = true;
                            Player2ScoreText.enabled = true;
                            GameTimerText.enabled = true;

                            CountdownTimerText.text = GoText;

                            IsCountingDown = false;
                            GameController.GameStart = true;

                            // Scanning at this moment means anything that holds a collider when GO
                            // appears is left out of the spawn list.
                            FindEmptySpots();
                        }
                    }
                    else
                    {
                        // Fades the GO text by FadeRate each frame and then hides it, while the
                        // match timer already runs.
                        if (CountdownTimerText.color.a > 0)
                        {
                            Color c = CountdownTimerText.color;
                            c.a = c.a - FadeRate;
                            CountdownTimerText.color = c;
                        }
                        else
                        {
                            CountdownTimerText.enabled = false;
                        }

                        // On the final frame GameTimer may fall below zero; the int cast truncates
                        // toward zero, so -0.02 still shows 0:00.
                        GameTimer -= Time.deltaTime;

                        int minutes = (int)GameTimer / 60;
                        int seconds = (int)GameTimer - minutes * 60;

                        GameTimerText.text = String.Format("{0:0}:{1:00}", minutes, seconds);

                        // Update Scores
                        Player1ScoreText.text = Player1Score.ToString();
                        // Scores are redrawn each frame because Hazard changes them directly
                        // without notifying this class.
                        Player2ScoreText.text = Player2Score.ToString();

                        // Game Ended
                        if (GameTimer <= 0)
                            HasEndedGame = true;
                    }
                }
            }
        }

        // Draw empty spots
        foreach (Vector2 emptyspot in EmptySpots)
        {
            {
                // Draws a red cross, 32 units across, on each empty spot; Debug.DrawLine shows
                // only in the Scene view or with gizmos on in the Game view.
                Vector3 EmptySpotLineStart = new Vector3(emptyspot.x - 16, emptyspot.y, 0);
                Vector3 EmptySpotLineEnd = new Vector3(emptyspot.x + 16, emptyspot.y, 0);

                Debug.DrawLine(EmptySpotLineStart, EmptySpotLineEnd, Color.red);
            }

            {
                Vector3 EmptySpotLineStart = new Vector3(emptyspot.x, emptyspot.y - 16, 0);
                Vector3 EmptySpotLineEnd = new Vector3(emptyspot.x, emptyspot.y + 16, 0);

                Debug.DrawLine(EmptySpotLineStart, EmptySpotLineEnd, Color.red);
            }
        }
    }

    /// <summary>
    /// Picks random entries from EmptySpots until one has no collider under it, so spots now
    /// covered by a player or hazard are retried; it needs a non-empty list with at least one free
    /// entry, since an empty list makes the index lookup throw and a fully occupied one keeps the
    /// loop retrying.
    /// </summary>
    static public Vector2 GetValidSpawnPoint()
    {
        bool SpotTaken = true;

        Vector2 RetVal = Vector2.zero;

        while (SpotTaken)
        {
            // Make sure it's spawning on a totally empty spot
            int RandomIndex = UnityEngine.Random.Range(0, GameController.EmptySpots.Count);

            RetVal = GameController.EmptySpots[RandomIndex];

            // A raycast with a zero direction tests only its start point, so it works as a point
            // overlap check.
            SpotTaken = (Physics2D.Raycast(RetVal, Vector2.zero).collider != null);
        }

        return RetVal;
    }

    /// <summary>
    /// Steps across the grid in obstacle-sized cells and keeps each cell centre with no collider;
    /// example with grid width 320 and obstacle size 32: x runs from -144 to 144 in steps of 32,
    /// giving 10 columns.
    /// </summary>
    private void FindEmptySpots()
    {
        EmptySpots.Clear();

        #region Get ObstacleBounds
        float obstacleSize;

        // The sprite width serves as the step on both axes.
        Bounds ObstacleSpriteBounds = ObstaclePrefab.GetComponent<SpriteRenderer>().bounds;
        {
            obstacleSize = ObstacleSpriteBounds.size.x;
        }
        #endregion

        #region Get FOW dimensions

        AstarPath astar = AstarPath.active;

        float nodeSize = astar.data.gridGraph.nodeSize;
        float gridWidth = astar.data.gridGraph.width * nodeSize;
        float gridDepth = astar.data.gridGraph.depth * nodeSize;

        #endregion

        // Move pivot pack so it's at the 0,0 position
        float startX = -(gridWidth / 2);
        float startY = -(gridDepth / 2);

        // Half an obstacle is added so each sample lands on a cell centre rather than a cell
        // corner.
        startX += obstacleSize / 2;
        startY += obstacleSize / 2;

        for (float OffsetX = 0; OffsetX < gridWidth; OffsetX += obstacleSize)
        {
            for (float OffsetY = 0; OffsetY < gridDepth; OffsetY += obstacleSize)
            {
                Vector2 CheckPos = new Vector2(startX + OffsetX, startY + OffsetY);

                // Cast a Ray for an Empty Spot
                if (Physics2D.Raycast(CheckPos, Vector2.zero).collider == null)
                {
                    EmptySpots.Add(CheckPos);
                }
            }
        }
    }

    /// <summary>
    /// Hides the result and match UI, zeroes the scores and resets the countdown and end state,
    /// then reloads scene 0; static fields survive a scene load, so resetting them here is what
    /// starts the next match at 0 to 0 with GameStart false.
    /// </summary>
    private void RestartGame()
    {
        // Stop The Game:
        GameController.GameStart = false;

        // A new list is assigned rather than the old one cleared, so any other holder of the old
        // list keeps its contents.
        EmptySpots = new List<Vector2>();
        {
            // Turn off UI
            {
                Player1ScoreText.enabled = false;
                Player2ScoreText.enabled = false;

                CountdownTimerText.enabled = false;
                GameTimerText.enabled = false;
                StartGameText.enabled = true;

                {
                    // Alpha goes back to 0 so the next match does not start behind a black screen.
                    Color FadeCol = FadeToBlackImage.color;
                    FadeCol.a = 0;
                    FadeToBlackImage.color = FadeCol;
                }

                Player1WinsText.enabled = false;
                Player2WinsText.enabled = false;
                ItsADrawText.enabled = false;
            }

            // Finally Reset Fields
            Player1Score = 0;
            Player2Score = 0;

            Timer = 4;
            IsCountingDown = true;

            HasStartedGame = false;
            HasEndedGame = false;
            EndGameTimer = 5;
        }

        // Loads the scene at build index 0.
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }
}
