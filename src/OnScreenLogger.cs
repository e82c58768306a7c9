/*
 * A log sink that shares GenericLogger's log(text, mode) entry point. OnScreenLogger keeps a
 * bounded list of lines and draws them on every GUI pass in a draggable scrolling window, coloured
 * by mode.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * @brief OnScreen Logger system
 * 
 * class managing an OnScreen Logging system for debug purposes
 * you can activate/deactivate it by touching/clicking and scrolling
 * down the border of the screen.
 */
public class OnScreenLogger : GenericLogger
{
	/**
	 * \brief LogLine struct
	 * 
	 * log=> string log message, mode=> type of the log message:
	 * mode is one of LogLevel(info, debug, warning, error) and will
	 * be rendered accordinly.
	 */
	protected class LogLine
	{
		public string	text;
		public		LogMode	mode;
		
		public LogLine(string _text, LogMode _mode)
		{
			text = _text;
			mode = _mode;
		}
	}
	
	protected List<LogLine>	logLines	= null;		///< lines to be logged
	private Vector2				scrollPos;			///< GUI scroll position
	public Rect			windowPosition = new Rect(100, 100, 500, 300);	///< GUI Window position	
	public int				lineBuffer	= 100;			///< the maximum lines of log
	
	/// <summary>
	/// logLines is created lazily, so log and OnGUI both call this first and work even before any
	/// line has been logged.
	/// </summary>
	public void checkLines()
	{
		if(logLines == null)
		{	
			logLines = new List<LogLine>();
		}
	}
	
	/**
	 * @brief log a message
	 * @_toLog the text that must be logged
	 * 
	 * As simple as it seems, i've added the scroll down code
	 * when there's a new message.
	 */
	override public void log(object _toLog, LogMode _mode)
	{
		checkLines();
		if(logLines.Count >= lineBuffer) {
			logLines.RemoveAt(0);
		}
		logLines.Add(new LogLine(_toLog.ToString(), _mode));
		// A y offset far past any content pushes the scroll view to the bottom on the next draw,
		// so the newest line shows.
		scrollPos = new Vector2(0, 1000000);
	}
	
	/** @brief rendering of the screen */
	void OnGUI()
	{
		checkLines();
		// Window id 10000 keeps this window apart from other GUILayout windows, such as the test
		// window with id 1.
		windowPosition = GUILayout.Window(10000, windowPosition, windowHandler, "Log");
	}
	
	/** @brief GUI Window Handler */
	void windowHandler(int windowID)
	{
		scrollPos = GUILayout.BeginScrollView(scrollPos);
		GUILayout.BeginVertical();
		foreach( LogLine thisLine in logLines) 
		{
			// Each line gets a fresh copy of the skin's label style, so setting its colour leaves
			// the shared skin unchanged.
			GUIStyle currentStyle = new GUIStyle(GUI.skin.label);
			switch(thisLine.mode) {
				case LogMode.error:
				currentStyle.normal.textColor = Color.red;
				break;
				
				case LogMode.debug:
				currentStyle.normal.textColor = Color.cyan;
				break;
				
				case LogMode.warning:
				currentStyle.normal.textColor = Color.yellow;
				break;
				
				case LogMode.info:
				currentStyle.normal.textColor = Color.white;
				break;
			}
			GUILayout.Label(thisLine.text, currentStyle);
		}
		GUILayout.EndVertical();
		GUILayout.EndScrollView();
		GUI.DragWindow();
	}
}
