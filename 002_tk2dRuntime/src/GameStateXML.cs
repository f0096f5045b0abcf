/*
 * Static helpers that convert a TableItemArray to and from an XML string with XmlSerializer, and
 * read, write or delete that text as a file under Application.persistentDataPath. GameSaveData
 * chains SerializeObject into CreateXML when saving, and LoadXML into DeserializeObject when
 * loading.
 */
using UnityEngine;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System;

public class GameStateXML : MonoBehaviour {
	
	public static string UTF8ByteArrayToString(Byte[] characters) {
		UTF8Encoding encoding = new UTF8Encoding();
		String constructedString = encoding.GetString(characters);
		return (constructedString);
	}
	
	public static Byte[] StringToUTF8ByteArray(String pXmlString) {
		UTF8Encoding encoding = new UTF8Encoding();
		Byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	} 
	
	public static String SerializeObject(object pObject, String typeName) {
		Type myType = typeof(TableItemArray);
		String XmlizedString = null;
		MemoryStream memoryStream = new MemoryStream();
		XmlSerializer xs = new XmlSerializer(myType);
		// The writer emits UTF-8 into the memory stream; ToArray copies those bytes, which are
		// decoded back into the returned string.
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
		return XmlizedString;
	}
	
	
	public static object DeserializeObject(String pXmlizedString, string myType) {
		Type type = typeof(TableItemArray);
		
		
		XmlSerializer xs = new XmlSerializer(type);
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		XmlReaderSettings settings = new XmlReaderSettings();
		// With no resolver, external resources such as DTDs are not fetched while reading.
		settings.XmlResolver = null;
		XmlReader xmlReader = XmlReader.Create(memoryStream, settings);
		return xs.Deserialize(xmlReader);
	}
	
	public static void DeleteXML(String _FileName)
	{
		string mydocs = Application.persistentDataPath;
		FileInfo fileInf = new FileInfo(mydocs + "/" + _FileName);
		if (fileInf.Exists)
		{
			fileInf.Delete();
		}
	}
	
	public static void CreateXML(String _FileName, string _data)
	{
		string mydocs = Application.persistentDataPath;
		StreamWriter writer;
		
		
		// An existing file is deleted and recreated, so each save replaces the earlier content
		// instead of appending.
		FileInfo t = new FileInfo(mydocs+"/"+_FileName);
		if(!t.Exists){
			writer = t.CreateText();
		}else{
			t.Delete();
			writer = t.CreateText();
		}
		writer.Write(_data);
		writer.Close();
	}
	
	public static string LoadXML(String _FileName)
	{
		string mydocs = Application.persistentDataPath;
		// File.OpenText throws when the file is missing, so callers check existence first, as
		// LoadData does.
		StreamReader r = File.OpenText(mydocs+"/"+_FileName);		
		string _info = r.ReadToEnd();		
		r.Close();		
		
		return _info;
	}
}
