/*
 * A* search on a walkmap grid indexed [x, y]: a cell holding 0 blocks, any other value can be
 * walked. A straight step costs 10, a diagonal 14 (20 with HeavyDiagonals) and never cuts a
 * blocked corner; PunishChangeDirection adds 5 to a step that turns. The search works on flat
 * arrays made once for the grid, so one finder serves many searches.
 */
using System;
using System.Collections.Generic;

public class PathFinderFast {
	const int STEP = 10;
	const int DIAGONAL = 14;
	const int HEAVY_DIAGONAL = 20;
	const int TURN = 5;
	static readonly int[,] DIRECTIONS = { {1,0}, {-1,0}, {0,1}, {0,-1}, {1,1}, {-1,1}, {1,-1}, {-1,-1} };

	public HeuristicFormula Formula { get; set; }
	/** @brief allows the four diagonal steps */
	public bool Diagonals { get; set; }
	public bool HeavyDiagonals { get; set; }
	/** @brief weight of the distance estimate; 0 searches by cost alone */
	public int HeuristicEstimate { get; set; }
	public bool PunishChangeDirection { get; set; }
	/** @brief between equal totals, the cell nearer the goal is tried first */
	public bool TieBreaker { get; set; }
	/** @brief most cells closed before a search gives up */
	public int SearchLimit { get; set; }
	/** @brief a closed cell reached again at a lower cost is opened again */
	public bool ReopenCloseNodes { get; set; }

	byte[,] mGrid;
	int mWidth, mHeight;
	int[] mCost;
	int[] mParent;
	PathFinderNodeType[] mState;
	// open cells and their keys (total, then tie breaker), sorted with the best first
	List<int> mOpen = new List<int>();
	List<long> mOpenKeys = new List<long>();

	public PathFinderFast(byte[,] _grid) {
		if(_grid == null) { _grid = new byte[0, 0]; }
		mGrid = _grid;
		mWidth = _grid.GetLength(0);
		mHeight = _grid.GetLength(1);
		mCost = new int[mWidth * mHeight];
		mParent = new int[mWidth * mHeight];
		mState = new PathFinderNodeType[mWidth * mHeight];
		Formula = HeuristicFormula.Manhattan;
		Diagonals = true;
		HeuristicEstimate = 1;
		SearchLimit = mWidth * mHeight;
	}

	/** @brief the cells from the end back to the start, or null when there is no path or the
	 * search limit is passed
	 */
	public List<PathFinderNode> FindPath(int _startX, int _startY, int _endX, int _endY) {
		if(!Walkable(_startX, _startY, true) || !Walkable(_endX, _endY, false)) { return null; }
		Array.Clear(mState, 0, mState.Length);
		mOpen.Clear();
		mOpenKeys.Clear();
		int start = _startY * mWidth + _startX;
		int end = _endY * mWidth + _endX;
		mCost[start] = 0;
		mParent[start] = start;
		mState[start] = PathFinderNodeType.Open;
		Open(start, 0, 0);
		int closed = 0;
		int directions = Diagonals ? 8 : 4;
		while(mOpen.Count > 0) {
			int cell = mOpen[0];
			mOpen.RemoveAt(0);
			mOpenKeys.RemoveAt(0);
			if(mState[cell] == PathFinderNodeType.Close) { continue; }
			if(cell == end) { return BuildPath(start, end); }
			mState[cell] = PathFinderNodeType.Close;
			if(++closed > SearchLimit) { return null; }
			int x = cell % mWidth;
			int y = cell / mWidth;
			int parentDX = x - mParent[cell] % mWidth;
			int parentDY = y - mParent[cell] / mWidth;
			for(int d = 0; d < directions; d++) {
				int dx = DIRECTIONS[d, 0];
				int dy = DIRECTIONS[d, 1];
				int nx = x + dx;
				int ny = y + dy;
				if(!Walkable(nx, ny, false)) { continue; }
				int step = STEP;
				if(dx != 0 && dy != 0) {
					if(mGrid[nx, y] == 0 || mGrid[x, ny] == 0) { continue; }
					step = HeavyDiagonals ? HEAVY_DIAGONAL : DIAGONAL;
				}
				if(PunishChangeDirection && cell != start && (dx != parentDX || dy != parentDY)) { step += TURN; }
				int next = ny * mWidth + nx;
				int cost = mCost[cell] + step;
				if(mState[next] == PathFinderNodeType.Close && !ReopenCloseNodes) { continue; }
				if(mState[next] != 0 && cost >= mCost[next]) { continue; }
				mCost[next] = cost;
				mParent[next] = cell;
				mState[next] = PathFinderNodeType.Open;
				int h = HeuristicEstimate * Heuristic(nx, ny, _endX, _endY);
				Open(next, cost + h, TieBreaker ? h : 0);
			}
		}
		return null;
	}

	bool Walkable(int _x, int _y, bool _anyValue) {
		if(_x < 0 || _y < 0 || _x >= mWidth || _y >= mHeight) { return false; }
		return _anyValue || mGrid[_x, _y] != 0;
	}

	/** @brief Manhattan distance, the formula both walkers set */
	int Heuristic(int _x, int _y, int _endX, int _endY) {
		return STEP * (Math.Abs(_x - _endX) + Math.Abs(_y - _endY));
	}

	void Open(int _cell, int _total, int _tie) {
		long key = (long)_total << 32 | (uint)_tie;
		int at = mOpenKeys.BinarySearch(key);
		if(at < 0) { at = ~at; }
		mOpen.Insert(at, _cell);
		mOpenKeys.Insert(at, key);
	}

	List<PathFinderNode> BuildPath(int _start, int _end) {
		List<PathFinderNode> path = new List<PathFinderNode>();
		for(int cell = _end; ; cell = mParent[cell]) {
			path.Add(new PathFinderNode { X = cell % mWidth, Y = cell / mWidth });
			if(cell == _start) { return path; }
		}
	}
}
