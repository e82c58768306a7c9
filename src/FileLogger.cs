/*
 * Appends log lines to a text file named by fileName, each prefixed with a level tag. The writer
 * is opened lazily by checkFile, which both Init and log call, so it exists whichever of them runs
 * first.
 */
using UnityEngine;
using System.IO;

public class FileLogger : GenericLogger
{
    System.IO.StreamWriter file;
    public string fileName = "game.log";

	public FileLogger()
	{
	}

	public void Start() {
	}

    public void checkFile()
    {
        if (file == null)
        {
            // Passing true opens the file in append mode, so earlier lines are kept; a relative
            // name resolves against the process's working directory.
            file = new StreamWriter(fileName, true);
        }
    }

    public override void Init()
    {
        checkFile();
    }

    public override void log(object _toLog, LogMode _mode)
    {
        checkFile();

        string prefix = string.Empty;
        // For example, an error "boom" is written as [ERROR] followed by two tabs and boom.
        switch (_mode)
        {
            case LogMode.info:
                prefix = "[INFO]\t\t";
                break;
            case LogMode.debug:
                prefix = "[DEBUG]\t\t";
                break;
            case LogMode.warning:
                prefix = "[WARNING]\t\t";
                break;
            case LogMode.error:
                prefix = "[ERROR]\t\t";
                break;
        }
        file.WriteLine(prefix + _toLog.ToString());
        // Flushing after each line puts it on disk at once, at the cost of one write per message.
        file.Flush();
    }
}
