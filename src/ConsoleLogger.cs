/*
 * Writes accepted messages to Unity's console: Debug.Log for both info and debug, Debug.LogWarning
 * for warnings and Debug.LogError for errors.
 */
using UnityEngine;

public class ConsoleLogger : GenericLogger
{
	public ConsoleLogger()
	{
	}

	/// <summary>
	/// The message is passed through ToString, so any object can be logged, and a mode outside the
	/// four cases writes nothing.
	/// </summary>
	public override void log(object _toLog, LogMode _mode)
    {
        switch (_mode)
        {
            case LogMode.info:
                Debug.Log(_toLog.ToString());
                break;
            case LogMode.debug:
                Debug.Log(_toLog.ToString());
                break;
            case LogMode.warning:
                Debug.LogWarning(_toLog.ToString());
                break;
            case LogMode.error:
                Debug.LogError(_toLog.ToString());
                break;
        }
    }
}
