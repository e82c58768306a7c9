/*
 * Keeps string key-value preferences in a static dictionary, persisted as JSON in a file named
 * publisherName_applicationName under Application.persistentDataPath. Getters, setters and
 * DeleteKey first call Init, which loads the file once. Every setter and delete rewrites the whole
 * file straight away. Ints and floats are stored as their ToString text and parsed back with
 * Convert, and missing keys read as empty, 0 or 0.0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.IO;



public class EvilPlayerPrefs
{
	
	
	
	/// <summary>
	///  PublisherName (company name usually)
	/// </summary>
	public static string publisherName="JalvaVo";
	
	/// <summary>
	///  Application name
	/// </summary>
	public static string applicationName="Default";
	
	public static Dictionary<string, string> data = new Dictionary<string, string>();
	
	
	protected static bool debug = false;
	
	/// <summary>
	/// Set once by Init so the file is read at most once per run; publisherName and applicationName
	/// therefore need their final values before the first access.
	/// </summary>
	protected static bool alreadyRead = false;
	
	
	
	
	
	
	protected static void Init()
	{
		if (!alreadyRead)
		{

			if (debug)EvilLogger.log("EvilPlayerPrefs.Init");
			alreadyRead = true;
			Load ();
		}
	}
	
	
	
	public static void SetString(string id, string value)
	{
		
		if (debug)EvilLogger.log(".Setstring "+id+" "+value);
		
		Init();
		data[id] = value;
		Save();
	}
	
	public static string GetString(string id)
	{
		
		if (debug)EvilLogger.log(".Getstring "+id);
		
		Init();
		if (data.ContainsKey(id))
		{
			return data[id];
		}
		return (string.Empty);
	}
	
	
	
	public static void SetInt(string id, int value)
	{
		
		if (debug)EvilLogger.log(".SetInt "+id+" "+value);
		
		Init();
		data[id] =  value.ToString();
		Save();
	}
	public static int GetInt(string id)
	{
		
		if (debug)EvilLogger.log(".GetInt "+id, LogMode.warning);
		
		Init();
		if (data.ContainsKey(id))
		{
			// Convert.ToInt32 throws if the stored text is not an integer, for example a value
			// written with SetString or SetFloat.
			return Convert.ToInt32( data[id] );
		}
		return (0);
	}
	
	
	public static void SetFloat(string id, float value)
	{
		
		if (debug)EvilLogger.log(".SetFloat "+id+" "+value);
		
		Init();
		data[id] =  value.ToString();
		Save();
	}
	public static float GetFloat(string id)
	{
		
		if (debug)EvilLogger.log(".GetFloat "+id);
		
		Init();
		if (data.ContainsKey(id))
		{
			return (float)Convert.ToDouble( data[id] );
		}
		return (0.0f);
		
	}
	
	
	public static bool HasKey(string id)
	{
		
		if (debug)EvilLogger.log(".HasKey "+id);
		
		Init();
		return (data.ContainsKey(id));
	}
	
	
	
	
	public static void DeleteKey(string id)
	{
		
		if (debug)EvilLogger.log(".DeleteKey "+id);
		
		Init();
		if (HasKey(id))
		{
			data.Remove(id);
		}
		Save();
	}
	
	
	public static void DeleteAll()
	{
	
		if (debug)EvilLogger.log(".DeleteAll");
		// Skips Init. Because Save then writes the empty map, a later first Load reads it back
		// empty rather than restoring old keys.
		data.Clear ();
		Save();
	}
	
	
	
	
	/// <summary>
	/// Load data from file
	/// <summary>
	public static void Load()
	{
		
		if (debug)EvilLogger.log("EvilPlayerPrefs.Load", LogMode.info);
		
		string sPath = Application.persistentDataPath;
		if ( debug ) EvilLogger.log("Path: "+sPath, LogMode.info);
		string sFileName = publisherName+"_"+applicationName;
		if ( debug ) EvilLogger.log("Filename: "+sFileName, LogMode.info);
		
		if (debug) EvilLogger.log("Load from: "+sPath+"/"+sFileName, LogMode.info);
		
		// A missing file is not an error: data keeps its current contents, normally empty.
		if (!File.Exists(sPath+"/"+sFileName))
		{
			EvilLogger.log("FILE DO NOT EXISTS");
			return;
		}
		
		
		if (debug) EvilLogger.log("Go", LogMode.info);
		
		StreamReader sr = new StreamReader(sPath+"/"+sFileName);
		if (debug) EvilLogger.log("Streamreader created ("+sPath+"/"+sFileName+")");
		
		try {
			string data_to_read = sr.ReadToEnd();
			if (debug) EvilLogger.log("datatoread");
			
			
			// Replaces the whole dictionary. On a JsonException the catch logs and data keeps what
			// it had, and finally closes the reader either way.
			data = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(data_to_read);
			if (debug) EvilLogger.log("JSoned");
		} catch (LitJson.JsonException e) {
			EvilLogger.log("EvilPlayerPrefs: unreadable file ("+e.Message+")", LogMode.error);
		} finally {
			sr.Close();
		}
		if (debug) EvilLogger.log("Closed");
	}
	
	/// <summary>
	/// Save data to file
	/// <summary>
	public static void Save()
	{
	
		if (debug) EvilLogger.log("EvilPlayerPrefs.Save");
		
		string sPath = Application.persistentDataPath;
		string sFileName = publisherName+"_"+applicationName;
		
		if (debug) EvilLogger.log("Save from: "+sPath+"/"+sFileName);
		
		
		var data_to_write = LitJson.JsonMapper.ToJson(data);
		

		// StreamWriter creates or truncates the file, so the JSON replaces the previous contents
		// entirely.
		StreamWriter sw = new StreamWriter(sPath+"/"+sFileName);
		try {
			sw.Write(data_to_write);
		} finally {
			sw.Close();
		}
		
		if (debug) EvilLogger.log("Evilplayerprefs SAVED");
	}
	
	}
