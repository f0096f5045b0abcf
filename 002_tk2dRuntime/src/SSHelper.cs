/*
 * Static file helpers. One copies a Resources TextAsset's bytes into the persistent data path; two
 * others write text or bytes to a path after creating its folder.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

public class SSHelper : MonoBehaviour {
	static bool _ShouldSave, _ShouldLoad, _SwitchSave, _SwitchLoad;
	
	public static void LoadPluginResourceToPersistentDataPath(string resourcePath){
		// The last six characters are cut off to give both the Resources name and the output name.
		// For example, "levels/a.bytes" loads "levels/a" and writes to persistentDataPath +
		// "/levels/a".
		string resource = resourcePath.Remove(resourcePath.Length-6);
		TextAsset resourceData = Resources.Load (resource, typeof(TextAsset)) as TextAsset;
		WriteBytesToPath(resourceData.bytes,Application.persistentDataPath + "/" + resource);
	}
		

	
	public static void WriteTextToPath(string text,string path){
		
		// The folder is the path minus its last '/' segment, so "/data/x/f.txt" gives "/data/x". A
		// path with no '/' gives a start index of -1, and Remove throws.
		string[] paths = path.Split('/');
		string fileName = paths[paths.Length - 1];
		string directory = path.Remove(path.Length-fileName.Length-1);
		
		if(!Directory.Exists(directory)){
			Directory.CreateDirectory(directory);
		}

		System.IO.File.WriteAllText ( path, text );
		
	}
	
	
	/// <summary>
	/// Writes the bytes to path.
	/// </summary>
	/// <param name="bytes">Bytes.</param>
	/// <param name="path">Path.</param>
	public static void WriteBytesToPath(byte[] bytes,string path){
		// The folder is derived the same way as in WriteTextToPath and is created before the
		// write.
		string[] paths = path.Split('/');
		string fileName = paths[paths.Length - 1];
		string directory = path.Remove(path.Length-fileName.Length-1);

		if(!Directory.Exists(directory)){
			Directory.CreateDirectory(directory);
		}

		System.IO.File.WriteAllBytes ( path, bytes );
	}
	
	private static string UTF8ByteArrayToString(Byte[] characters) {
		
		// These private helpers convert between strings and bytes with a default UTF8Encoding.
		UTF8Encoding encoding = new UTF8Encoding();
		String constructedString = encoding.GetString(characters);
		return constructedString;
	}
	
	private static Byte[] StringToUTF8ByteArray(String pXmlString) {
		UTF8Encoding encoding = new UTF8Encoding();
		Byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	}
}
