/*
 * Keeps a static list of SimpanStruktur.GameItems stored as XML in prefdb.txt under
 * Application.persistentDataPath. The first read of _GameData calls startCheck, which sets the
 * file path, creates an empty list and loads the file into it if present. Save serializes the list
 * to a UTF-8 XML string and rewrites the file. Load and Save log exceptions instead of throwing,
 * and a flag makes a nested call of the same method do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Text;

public class _GameSaveLoad
{

	private static string _FileLocation = string.Empty, _FileName = "prefdb.txt";
	protected static List<SimpanStruktur.GameItems> GameData = null;
	private static string _data = string.Empty;
	private static bool isSaving = false, isLoading = false;

	public static List<SimpanStruktur.GameItems> _GameData
	{
		get
		{
			if (GameData == null)
			{
				startCheck();
			}
		
			return GameData;
		}
		set
		{
			GameData = value;
		}
	}

	public static void startCheck()
	{
		// Save depends on this path, so startCheck must run, directly or through _GameData, before
		// saving.
		_FileLocation = Application.persistentDataPath + "/" + _FileName;
		
		if (GameData == null)
		{
			GameData = new List<SimpanStruktur.GameItems>();
			Load();
		}
	}

	void Awake()
	{
	}

	public static void Load()
	{

		if (!isLoading)
		{
			try
			{
				isLoading = true;
				LoadXML();
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
			}
			finally
			{
				isLoading = false;
			}
		}
	}

	public static void Save()
	{
		if (!isSaving)
		{
			try
			{
				isSaving = true;
				// Save writes the field as it stands and does not trigger a load.
				_data = SerializeObject(GameData);
				CreateXML();
			
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
			}
			finally
			{
				isSaving = false;
			}
		}
	}

	static string UTF8ByteArrayToString(byte[] characters)
	{

		UTF8Encoding encoding = new UTF8Encoding();
		string constructedString = encoding.GetString(characters);
		return (constructedString);

	}

	static byte[] StringToUTF8ByteArray(string pXmlString)
	{

		UTF8Encoding encoding = new UTF8Encoding();
		byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;

	}

	static string SerializeObject(object pObject)
	{

		string XmlizedString = null;
		MemoryStream memoryStream = new MemoryStream();
		XmlSerializer xs = new XmlSerializer(typeof(List<SimpanStruktur.GameItems>));
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
		return XmlizedString;

	}

	static object DeserializeObject(string pXmlizedString)
	{

		XmlSerializer xs = new XmlSerializer(typeof(List<SimpanStruktur.GameItems>));
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		XmlReaderSettings readerSettings = new XmlReaderSettings();
		// No external resources are resolved while reading.
		readerSettings.XmlResolver = null;
		return xs.Deserialize(XmlReader.Create(memoryStream, readerSettings));

	}

	static void CreateXML()
	{
		StreamWriter sw;
		FileInfo t = new FileInfo(_FileLocation);
		
		if (!t.Exists)
		{
			sw = t.CreateText();
		}
		else
		{
			t.Delete();
			sw = t.CreateText();
		}
		sw.Write(_data);
		sw.Close();
	}

	static void LoadXML()
	{
		if (File.Exists(_FileLocation))
		{
			StreamReader r = File.OpenText(_FileLocation);
			string data = r.ReadToEnd();
			r.Close();
			// The list is replaced only after parsing succeeds; a missing or unreadable file
			// leaves the empty list from startCheck.
			GameData = (List<SimpanStruktur.GameItems>)DeserializeObject(data);
		}
		
	}
}
