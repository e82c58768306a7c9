/*
 * Forwards each accepted message as text to the Console class, using its info, debug, warning or
 * error method to match the level.
 */
using UnityEngine;

public class EvilConsoleLogger : GenericLogger
{
	public EvilConsoleLogger()
	{
	}

	public void Start() {
	}

	/// <summary>
	/// A mode outside these four cases writes nothing.
	/// </summary>
	public override void log(object _toLog, LogMode _mode)
    {
        switch (_mode)
        {
            case LogMode.info:
                Console.info(_toLog.ToString());
                break;
            case LogMode.debug:
                Console.debug(_toLog.ToString());
                break;
            case LogMode.warning:
                Console.warning(_toLog.ToString());
                break;
            case LogMode.error:
                Console.error(_toLog.ToString());
                break;
        }
    }
}
