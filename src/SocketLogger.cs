/*
 * A log sink that shares GenericLogger's log(text, mode) entry point. SocketLogger opens a TCP
 * connection in Init and writes each message with an ANSI colour prefix, a colour reset and a line
 * terminator. Its failures go to Debug.LogError and are not thrown.
 */
using UnityEngine;
using System.Net.Sockets;
using System.IO;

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
