/**
 * @brief a cell of a path found by PathFinderFast: column X and row Y of the walkmap grid
 */
public struct PathFinderNode {
	public int X;
	public int Y;
}
