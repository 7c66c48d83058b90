/*
 * Defines the shape that XmlSerializer fills from the catalogue file: a StoreApp root holding a
 * productList array of product entries, matched by public field name. Entries with productNews set
 * are used for news checks, and the others are candidates for the tips dialog. The ISerializable
 * members are empty, and XmlSerializer only needs the public parameterless StoreApp constructor.
 */
using System;
using System.Runtime.Serialization;

[System.Serializable]
public class Katalog_SaveStructure : ISerializable
{
    [System.Serializable]
    public class StoreApp : ISerializable
    {
        /// <summary>
        /// Katalog_Base.isAnyNewsUpdate expects news entries to come first, because it stops
        /// counting at the first entry that is not news.
        /// </summary>
        public product[] productList;

        public struct product
        {
            // productName
            public string textField01;

            //productDesc
            public string textField02;

            //productPrice
            public string textField03;

            //productNews
            public bool productNews;

            //productDate
            public string productDate;

            //productLink
            public string productLink;

            //productIconID
            public string iconId;

            //IconLINK
            public string iconLink;
        }

        public StoreApp() { }

        public StoreApp(SerializationInfo info, StreamingContext ctxt)
        {
            
        }

        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            
        }
    }

    public Katalog_SaveStructure()
    {

    }

    public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
    {

    }
}
