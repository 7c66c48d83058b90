/*
 * Loads the cached catalogue file from persistentDataPath and deserialises its XML into the static
 * _StoreAppData, which the catalogue screens read. Load runs synchronously, so isLoading is
 * already false again when it returns. A parse error is logged and leaves the earlier
 * _StoreAppData unchanged.
 */
using System.Xml.Serialization;
using UnityEngine;
using System.IO;
using System.Xml;
using System.Text;
using System;

public class Katalog_GameSaveLoad : MonoBehaviour
{
    [HideInInspector]
    public static Katalog_SaveStructure.StoreApp _StoreAppData = null;

    private static string _FileLocation = Application.persistentDataPath;

    public static bool isLoading = false;

    //-----------------------------------------------------Functions------------------------------------------

    public static void Load(string fileName)
    {
        // Guards against re-entry only; because the load finishes inside this call, isLoadDone is
        // true straight after.
        if (isLoading == false)
        {
            try
            {
                isLoading = true;
                LoadXML(fileName);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.ToString());
            }
            finally
            {
                isLoading = false;
            }
        }
    }

    private static byte[] StringToUTF8ByteArray(string pXmlString)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] byteArray = encoding.GetBytes(pXmlString);
        return byteArray;
    }

    private static object DeserializeObject(string pXmlizedString)
    {
        XmlSerializer xs = new XmlSerializer(typeof(Katalog_SaveStructure.StoreApp));
        MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
        XmlReaderSettings settings = new XmlReaderSettings();
        // With no resolver, references to external resources in the document are not fetched
        // during parsing.
        settings.XmlResolver = null;
        XmlReader reader = XmlReader.Create(memoryStream, settings);
        return xs.Deserialize(reader);
    }

    private static void LoadXML(string fileName)
    {
        // A missing file leaves _StoreAppData as it was, which is null on a first run.
        if (File.Exists(_FileLocation + "/" + fileName))
        {
            StreamReader r = File.OpenText(_FileLocation + "/" + fileName);
            string _info = r.ReadToEnd();
            r.Close();

            _StoreAppData = (Katalog_SaveStructure.StoreApp)DeserializeObject(_info);
        }
    }
}
