/// <summary>
/// Distance estimates a pathfinder can choose; the values start at 1, not 0.
/// </summary>
public enum HeuristicFormula
{
	Manhattan = 1,
	MaxDXDY = 2,
	DiagonalShortCut = 3,
	Euclidean = 4,
	EuclideanNoSQR = 5,
	Custom1 = 6
}
