/*
 * Round-trips any value XmlSerializer can handle through an XML string stored under a key in
 * EncryptedPlayerPrefs, with Load reversing Save.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

public class Prefs {
	public static void Save<T>(string name, T instance) {
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		
		using(MemoryStream stream = new MemoryStream()) 
		{
			using(XmlTextWriter writer = new XmlTextWriter(stream, System.Text.Encoding.UTF8)) 
			{
				serializer.Serialize(writer, instance);
				
				MemoryStream memoryStream = (MemoryStream)writer.BaseStream;
				// ToArray copies the whole buffer whatever the stream position, so no rewind is
				// needed; Encoding.UTF8 writes a byte-order mark, which decodes to the leading
				// char removed below.
				string xml = Encoding.UTF8.GetString(memoryStream.ToArray());
				
				//get rid of the first char that XmlTextWriter puts at the start of string:
				xml = xml.Remove(0, 1);
				
				EncryptedPlayerPrefs.SetString(name, xml);
			}
		}
	}
	
	public static T Load<T>(string name) {
		string serializedXml = EncryptedPlayerPrefs.GetString(name);
		
		//no data available
		if(serializedXml == null) {
			// A missing key gives null for reference types and a zeroed value for structs.
			return default(T);
		}
		
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		
		using(MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(serializedXml)))
		{
			return (T)serializer.Deserialize(stream);
		}
	}
}
