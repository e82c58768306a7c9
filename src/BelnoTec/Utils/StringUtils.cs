/*
 * Converts between text and values: a comma-separated string becomes a Vector3, and an object of
 * type T round-trips through an XML string with XmlSerializer.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

namespace BelnoTec.Utils
{
   public class StringUtils
    {
        
       
        /// <summary>
        /// Needs exactly three comma-separated parts, e.g. "1,2.5,-3" gives (1, 2.5, -3); null,
        /// empty or a different part count yields Vector3.zero, while a non-numeric part makes
        /// float.Parse throw.
        /// </summary>
        public static Vector3 stringToVector3( string v )
        {
          	if (v == null || v == string.Empty) return Vector3.zero;
          	char[] splitIdentifier = new char[1]{','};
          	string[] splitString = v.Split(splitIdentifier);
            if (splitString.Length!=3) return Vector3.zero;
          	return new Vector3(float.Parse(splitString[0]), float.Parse(splitString[1]), float.Parse(splitString[2]));
        }
       
       
       
       public static string serializeToString<T>( T obj)
       {
           
           StringWriter textWriter = new StringWriter();
           // The serializer is built from the compile-time T, so serializeToString and
           // deSerializeFromString must use the same T for the XML to round-trip.
           XmlSerializer xml = new XmlSerializer( typeof(T));
           xml.Serialize(textWriter, obj);
           return textWriter.ToString();
       } 
       
       
       
       public static T deSerializeFromString<T>( string data )
       {
            StringReader stringReader =new StringReader(data);
            XmlSerializer xml = new XmlSerializer( typeof(T));  
            return (T)xml.Deserialize(stringReader);
       }
       
       
       
       public static void writeToFile(string filename, string data)
       {
           
       }
       
       
       
       
       public static string readFromFile( string filename)
       {
           return (string.Empty);
       }
       
       
       
       
        
    }
}
