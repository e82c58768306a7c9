/*
 * Two log sinks that share GenericLogger's log(text, mode) entry point. OnScreenLogger keeps a
 * bounded list of lines and draws them on every GUI pass in a draggable scrolling window, coloured
 * by mode. SocketLogger opens a TCP connection in Init and writes each message with an ANSI colour
 * prefix, a colour reset and a line terminator. Its failures go to Debug.LogError and are not
 * thrown.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Net.Sockets;
using System.IO;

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


/**
 * @brief Tcp Socket logger system
 * 
 * class managing a Socket Logger, my debug info are rendered by a
 * terminal application called ttermx(example: socat tcp-listen:$PORT!!./ttermx).
 * 
 */
public class SocketLogger : GenericLogger
{
	public string	ipAddress;	///< the server ip address to which send the logs
	public int	port;		///< the port on which target server listens 
	
	private TcpClient		myClient;				///< The TCP Connection Instance
	private Stream 		st;					///< Socket Stream(for write/read)
	private StreamWriter 	sw;					///< Socket writer
	private string		myRed;					///< ANSI COLOR code Red
	private string		myYellow;				///< ANSI COLOR code Yellow
	private string		myCyan;					///< ANSI COLOR code Cyan
	private string		myWhiteB;				///< ANSI COLOR code White Bold
	private string		myWhiteN;				///< ANSI COLOR code White Normal
	
	/** ANSI codes [http://en.wikipedia.org/wiki/ANSI_escape_code]*/
	string esc	= "\x1B[";				/* Escape */
	string bri	= "1";					/* Foreground brightness */
	string nor	= "0";					/* Normal colors */
	string bgColor	= "40";				/* Bg color(color*10) */
	string end	= "m";					/*end character*/
	
	string EOL	= "|!&";				/* EndOfLine string for my ttermx app*/

	/** @brief Logger Init */
	override public void Init()
	{
		// Each colour string joins the escape, intensity, colour number and background into one
		// ANSI sequence. myWhiteN uses normal instead of bright intensity and is sent after every
		// message to reset the colour.
		myRed		=	esc+bri+";31;"+bgColor+end;
		myYellow	=	esc+bri+";33;"+bgColor+end;
		myCyan		=	esc+bri+";36;"+bgColor+end;
		myWhiteB	=	esc+bri+";37;"+bgColor+end;
		myWhiteN	=	esc+nor+";37;"+bgColor+end;

		try
		{
			// If connecting throws, myClient and sw stay null and only an error is logged. Later
			// sends then fail inside mySend's catch.
			myClient = new TcpClient(ipAddress, port);
			st = myClient.GetStream ();
        		sw = new StreamWriter (st);
        		// AutoFlush sends each message as soon as it is written, instead of holding it in
        		// the writer's buffer.
        		sw.AutoFlush = true;
        		// Four start-up words, one per mode, show each colour on the receiving terminal.
        		log("Evil", LogMode.error);
		        log("Socket", LogMode.warning);
        		log("Logger", LogMode.info);
        		log("-START-", LogMode.debug);
		}
		catch
		{
			Debug.LogError("Socket Logger: can't connect to "+ipAddress+":"+port);
		}
	}

	/** @brief Socket write function */
	private void mySend(string _str)
	{
		try
		{
			// Every message ends with the white-normal reset and the EOL marker, which the
			// receiving end uses to split messages.
			sw.Write (_str+myWhiteN+EOL);
		}
		catch
		{
			Debug.LogError("Socket Logger: send error");
		}
	}

	/** @brief Log a message
	 * @_toLog the log text
	 * @_mode the LogType(info, debug, warning, error)
	 */
	override public void log(object _toLog, LogMode _mode)
	{
		switch(_mode)
		{
			case LogMode.info:
				mySend(myWhiteB+_toLog.ToString());
			break;

			case LogMode.debug:
				mySend(myCyan+_toLog.ToString());
			break;

			case LogMode.warning:
				mySend(myYellow+_toLog.ToString());
			break;

			case LogMode.error:
				mySend(myRed+_toLog.ToString());
			break;	
		}
	}
	
	/** @brief called on unload, cleanup stream */
	public void OnDestroy()
	{
		// No connection was made, so there is nothing to announce or close.
		if(myClient == null)
			return;
		mySend("EvilSocketLogger -STOP-");	
		if(st != null) 
		{
			st.Close();
			myClient.Close();
		}
	}
}
