/*
 * Routes log messages to a set of pluggable GenericLogger outputs. The scene's single instance is
 * found lazily through Self, which on first use collects every GenericLogger on the loggingProfile
 * object and calls Init on each. Static log then hands each message to every logger whose level
 * filter accepts it. When DebugLogRedirection is set, Awake also hooks Unity's own log output, so
 * Debug.Log messages take the same path.
 */
using UnityEngine;

public class EvilLogger : MonoBehaviour
{
    protected GenericLogger[] loggers = new GenericLogger[0];
    /// <summary>
    /// Cached instance behind Self; it stays null until Self is first read.
    /// </summary>
    protected static EvilLogger logger;
    public Transform loggingProfile;
    public bool DebugLogRedirection = false;

    public EvilLogger()
    {
    }

    public static EvilLogger Self
    {
        get
        {
            if (logger == null)
            {
                logger = FindObjectOfType(typeof(EvilLogger)) as EvilLogger;
                // Loggers are collected only when a profile is assigned. GetComponents returns
                // every GenericLogger subclass on that object, so a single profile can mix
                // console, in-game and file output.
                if (logger != null && logger.loggingProfile != null)
                {
                    logger.loggers = logger.loggingProfile.gameObject.GetComponents<GenericLogger>();
                    foreach (GenericLogger l in logger.loggers) { l.Init(); }
                }
            }
            return logger;
        }
    }

    public void Awake()
    {
        if (DebugLogRedirection)
        {
            Application.RegisterLogCallback(HandleLog);
        }
    }

    /// <summary>
    /// Maps Unity log types onto LogMode: Log goes to info, Warning to warning, Error and Exception
    /// to error, and Assert to debug. Exceptions get the stack trace appended on a new line, and
    /// any other type falls back to info.
    /// </summary>
    public void HandleLog(string logString, string stackTrace, LogType type)
    {
        LogMode lm = LogMode.info;
        switch (type)
        {
            case LogType.Log:
                lm = LogMode.info;
                break;
            case LogType.Warning:
                lm = LogMode.warning;
                break;
            case LogType.Exception:
                logString = logString + "\n" + stackTrace;
                lm = LogMode.error;
                break;
            case LogType.Assert:
                lm = LogMode.debug;
                break;
            case LogType.Error:
                lm = LogMode.error;
                break;
        }

        log(logString, lm);
    }

    /// <summary>
    /// Each logger decides by level alone, so a message is written once by each logger that accepts
    /// its mode.
    /// </summary>
    public static void log(object _toLog, LogMode _mode)
    {
        if (EvilLogger.Self == null)
            return;
        foreach (GenericLogger g in EvilLogger.Self.loggers)
        {
            if (g.canILog(_mode))
            {
                g.log(_toLog, _mode);
            }
        }
    }
    public static void log(object _toLog)
    {
        log(_toLog, LogMode.info);
    }

    /// <summary>
    /// Gathers hardware and graphics capabilities into one multi-line message, sent at info level
    /// so only loggers with logInfo set receive it.
    /// </summary>
    public static void logSystemInfo()
    {
        string dump = "Platform: " + SystemInfo.operatingSystem +
                     "\nMemory: " + SystemInfo.systemMemorySize +
                     "\nVRAM: " + SystemInfo.graphicsMemorySize +
                     "\nShader Level: " + SystemInfo.graphicsShaderLevel +
                     "\nShadows: " + (SystemInfo.supportsShadows ? "YES" : "NO") +
                     "\nRenderTextures: " + (SystemInfo.supportsRenderTextures ? "YES" : "NO") +
                     "\nImageEffects: " + (SystemInfo.supportsImageEffects ? "YES" : "NO") +
                     "\nFillRate: " + SystemInfo.graphicsPixelFillrate +
                     "\nRenderTargets: " + SystemInfo.supportedRenderTargetCount;

        log(dump, LogMode.info);
    }

}
