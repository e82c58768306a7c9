/*
 * Base class for log outputs. Four flags choose which LogModes a logger accepts, and subclasses
 * override log to write messages and Init to prepare before first use. The flags are independent,
 * so enabling logError alone does not admit warnings.
 */
using UnityEngine;

public class GenericLogger : MonoBehaviour
{
    public bool logInfo;
    public bool logDebug;
    public bool logWarning;
    public bool logError;

    public GenericLogger()
    {
    }

    public virtual void Init() 
    {
    }
    public virtual void TearDown() 
    {
    }

    /// <summary>
    /// Returns true only when the flag matching _mode is set, and false for any other mode.
    /// </summary>
    public bool canILog(LogMode _mode)
    {
        if (logInfo && _mode == LogMode.info)
        {
            return true;
        }
        if (logDebug && _mode == LogMode.debug)
        {
            return true;
        }
        if (logWarning && _mode == LogMode.warning)
        {
            return true;
        }
        if (logError && _mode == LogMode.error)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The default writes nothing.
    /// </summary>
    public virtual void log(object _toLog, LogMode _mode)
    {
        ;
    }
}
