/// <summary>
/// Each node state is a distinct bit, so several can be combined in one integer.
/// </summary>
public enum PathFinderNodeType
{
	Start = 1,
	End = 2,
	Open = 4,
	Close = 8,
	Current = 16,
	Path = 32
}
