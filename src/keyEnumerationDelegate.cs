/// <summary>
/// Callback that receives a string id and its InputEntry for each enumerated binding.
/// </summary>
public delegate void keyEnumerationDelegate(string id, InputEntry entry);
