// verbosità del sistema di log
public enum ConsoleLogLevel{
	/// <summary>
	/// Declared from Error to DebugMessage, so their values run from 0 to 3.
	/// </summary>
	Error , Warning, Info, DebugMessage
}
