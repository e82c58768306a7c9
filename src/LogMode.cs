/*
 * Log levels declared info, debug, warning and error, with values 0 to 3.
 */
using UnityEngine;

public enum LogMode {
	info,debug,warning,error
}
