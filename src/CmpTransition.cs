/*
 * Plays a screen transition by flooding a grid of animated tiles across the screen. Awake builds
 * the grid once: it works out the UI-space screen size from UIRoot's active height, clones sprite0
 * into one hidden tile per 64-unit cell, and links each cell to its four neighbours. Each Init
 * restarts Transition. Transition floods outward from cell 0 at the top left, playing every tile
 * forward, waits C.transitionTimes[1] and clears UIManager's Transitioning flag. It then floods
 * again with the tiles playing in reverse and finally deactivates itself. The cells' Visited flags
 * are shared by both floods, so ResetGrid has to run before each FillGrid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CmpTransition : GameCmp
{
	/// <summary>
	/// One tile of the grid. X is its column and Y its row. The neighbour links are null at the
	/// grid edges. Visited marks a cell already queued or played in the current flood.
	/// </summary>
	private class GridCell
	{
		public int X;
		public int Y;

		public GridCell Right;
		public GridCell Left;
		public GridCell Bottom;
		public GridCell Top;

		public bool Visited;

		public AnimatedSprite Sprite;

        public override string ToString()
        {
            return string.Format("[{0}, {1}]", X, Y);
        }
	}

	private class TransitionGrid
	{
		public GridCell[] Cells;
		public int NumRows;
		public int NumCols;
	}

	/// <summary>
	/// Tile spacing in UI units. Cell (x, y) sits at (x*64, -y*64), so rows run downward from the
	/// container's origin.
	/// </summary>
	const int CellSize = 64;

	UIWidget container;
	AnimatedSprite spriteSource;
	TransitionGrid Grid;

    float xThres = 1280f;
    /// <summary>
    /// Wait between flood rings.
    /// </summary>
    float delay = 0.01f;

    /// <summary>
    /// Frontier of the flood, shared by both FillGrid runs and cleared at the start of each.
    /// </summary>
    List<GridCell> OpenList;

	public override void Awake()
	{
		base.Awake ();

		container = transform.Find("container").GetComponent<UIWidget>();
		spriteSource = container.transform.Find("sprite0").GetComponent<AnimatedSprite>();

        OpenList = new List<GridCell>();

		BuildGrid ();

	}

	public override void Init (object[] parms)
	{
		base.Init (parms);
		// A second Init stops the running Transition and its fills before starting again.
		StopAllCoroutines ();
		StartCoroutine (Transition ());
	}

	AnimatedSprite Create (int x, int y)
	{
		var go = GameObject.Instantiate (spriteSource.gameObject, 
		                                 new Vector3 (0.0f, 0.0f),
		                                 Quaternion.identity) as GameObject;
		go.transform.parent = container.transform;
		go.transform.localScale = new Vector3 (410.5f, 410.5f, 410.5f);
		go.transform.localPosition = new Vector3 (x, y);
        // Clones start hidden. FillGrid activates each one when the flood reaches it.
        go.gameObject.SetActive(false);
		return go.GetComponent<AnimatedSprite> ();
	}

	public IEnumerator Transition ()
	{

		// Courtain Open
		ResetGrid ();
		int StartIndex = 0;
		yield return StartCoroutine ( FillGrid(StartIndex, false) );

		yield return new WaitForSeconds(C.transitionTimes[1]);
        // Clearing the flag comes between the opening flood and the closing flood.
        UIManager.Instance.Transitioning = false;

		// Curtain Close
		ResetGrid ();
		StartIndex = 0;
		yield return StartCoroutine ( FillGrid(StartIndex, true) );

        yield return new WaitForSeconds(0.2f);

        // Deactivating the object ends the transition. A later Init restarts it from Awake's grid.
        this.gameObject.SetActive(false);
    }

	void BuildGrid ()
	{

		// Calculate Actual Size of screen
		// |----------------|
		// -   Desired      |
		// -   UI Height    |
		// -    |-----------|------------|
		// -   -|   Actual  |            |
		// -   -|   Screen  |            |
		// -   -|   Height  |-           |
		// -----|-----------|   Desired  |
		// -    |               UI Width |
		// -    |                        |
		// |----------------|-----------|


		UIRoot root = UIManager.Instance.UIRoot;
		// Worked example: with activeHeight 720 on a 1280x720 screen the factor is 1. The width is
		// 1280 and the height 720, giving 20 columns and ceil(720/64) = 12 rows. The last row is
		// only partly on screen.
		float scaleFactor = root.activeHeight / (float)Screen.height;	// The desired scale factor of the screen
		float ActualWidth = Mathf.Ceil (Screen.width * scaleFactor);	// The actual width of the screen
		float ActualHeight = Mathf.Ceil (Screen.height * scaleFactor);	// The actual height of the screen

		int numRow = (int) Mathf.Ceil (ActualHeight / CellSize);	// Row count based on height of screen
		int numCol = (int) Mathf.Ceil (ActualWidth / CellSize);	// Col count based on width of screen


		GridCell[] cells = new GridCell[numRow * numCol];
		Grid = new TransitionGrid {NumRows = numRow, NumCols = numCol, Cells = cells};
		
		// Create initial list
		for (int y = 0; y < numRow; ++y) 
		{
			for (int x = 0; x < numCol; ++x) 
			{	
				var cell = new GridCell { X = x, Y = y, Sprite = Create (x * CellSize, -y * CellSize) };
				// Cells are stored row by row. With 20 columns, cell (3, 2) is at index 3 + 2*20 =
				// 43.
				cells[x + y * numCol] = cell;
			}
		}

		// A second pass is needed because every neighbour must exist before it can be linked.
		// Cells on the edges get null links. Top is y - 1, which is drawn higher because rows are
		// placed at -y*64.
		for (int y = 0; y < numRow; ++y) 
		{
			for (int x = 0; x < numCol; ++x) 
			{	
				GridCell gridCell = cells[x + y * numCol];
				// Right
				int rX = x + 1;
				int rY = y;
				if(rX >= numCol)
				{
					gridCell.Right = null;
				}
				else
				{
					gridCell.Right = cells[rX + rY * numCol];
				}


				// Left
				int lX = x - 1;
				int lY = y;
				if(lX < 0)
				{
					gridCell.Left = null;
				}
				else
				{
					gridCell.Left = cells[lX + lY * numCol];
				}

				// Top
				int tX = x;
				int tY = y - 1;
				if(tY < 0)
				{
					gridCell.Top = null;
				}
				else
				{
					gridCell.Top = cells[tX + tY * numCol];
				}


				// Down
				int bX = x;
				int bY = y + 1;
				if(bY >= numRow)
				{
					gridCell.Bottom = null;
				}
				else
				{
					gridCell.Bottom = cells[bX + bY * numCol];
				}
			}
		}
	}

	/// <summary>
	/// A breadth-first flood that advances one ring per step. Each pass handles only the Count
	/// cells present when the pass began. It activates and plays each one, appends unvisited
	/// neighbours behind them, removes those Count cells from the front, and then waits. From cell
	/// 0 on a 20x12 grid this takes 20 + 12 - 1 = 31 rings.
	/// </summary>
	IEnumerator FillGrid (int StartIndex, bool PlayInReverse)
	{
		OpenList.Clear ();
		OpenList.Add (Grid.Cells[StartIndex]);



		while(OpenList.Count > 0)
		{



			int Count = OpenList.Count;
			for(int i = 0; i < Count; ++i)
			{	
				GridCell current = OpenList[i];

				// This marks the start cell. Every other cell was already marked when it was
				// queued, and marking at queue time is what keeps a cell from being added twice.
				current.Visited = true;
                current.Sprite.gameObject.SetActive(true);
				current.Sprite.Play(0.0f, -1, PlayInReverse);

                // Neighbours are queued in the order right, bottom, left, top. From the top-left
                // corner only right and bottom exist.
                if(current.Right != null && !current.Right.Visited)
				{	
					OpenList.Add (current.Right);
					current.Right.Visited = true;
				}

				if(current.Bottom != null && !current.Bottom.Visited)
				{	
					OpenList.Add (current.Bottom);
					current.Bottom.Visited = true;
				}

				if(current.Left != null && !current.Left.Visited)
				{	
					OpenList.Add (current.Left);
					current.Left.Visited = true;
				}

				if(current.Top != null && !current.Top.Visited)
				{	
					OpenList.Add (current.Top);
					current.Top.Visited = true;
				}
			}

			// Removing from the front drops exactly the ring just handled. The neighbours appended
			// behind it become the next ring.
			for(int i = 0; i < Count; ++i)
			{
				OpenList.RemoveAt(0);	
			}

			// WaitForSeconds resumes on a frame, so with 0.01 s each ring usually takes about one
			// frame. The 31 rings in the example take roughly 31 frames.
			yield return new WaitForSeconds(delay);
		}
	}

	/// <summary>
	/// Clears Visited on every cell. Without this, the second flood would find cell 0's neighbours
	/// still marked and play only cell 0.
	/// </summary>
	void ResetGrid ()
	{
		for (int y = 0; y < Grid.NumRows; ++y) 
		{
			for (int x = 0; x < Grid.NumCols; ++x) 
			{	
				GridCell gridCell = Grid.Cells[x + y * Grid.NumCols];
				gridCell.Visited = false;
			}
		}
	}
}
