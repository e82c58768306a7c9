/// <summary>
/// Parameterless callback types for a sequence step and for reaching a sequence's end.
/// </summary>
public delegate void sequenceDelegate();

public delegate void sequenceEndReached();
