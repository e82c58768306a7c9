/// <summary>
/// Parameterless callback type for a sequence step.
/// </summary>
public delegate void sequenceDelegate();
