/*
 * Saves a Dictionary to a file as XML, optionally AES-encrypted, and loads it back. XmlSerializer
 * is never given the Dictionary itself: each save first flattens it into a List of KeyAndValue
 * structs, and each load deserializes that List and rebuilds the Dictionary from it. Save and load
 * must use the same TKey and TValue, and an encrypted file must be read with the same key and
 * vector that were passed to the encrypted save.
 */
using System.Collections.Generic;
using System.IO;

using System.Xml.Serialization;
using System.Text;
using System;

public static class  DictionarySerialization
{
    /// <summary>
    /// XmlSerializer writes the public fields Key and Value as child elements named after them, so
    /// these field names are part of the on-disk format.
    /// </summary>
    [Serializable]
	// Key和Value对应的类
    public struct KeyAndValue<TKey, TValue>
    {
        // Value和Key这俩不要修改
        public TKey Key;
        public TValue Value;
        public KeyAndValue(KeyValuePair<TKey, TValue> pair)
        {
            Key = pair.Key;
            Value = pair.Value;
        }
    }
	
	// 把Dictionary转成List  
    public static List<KeyAndValue<TKey, TValue>> ConvertDictionaryToList<TKey, TValue>(Dictionary<TKey, TValue> dic)
    {
        // Entries are copied in the dictionary's enumeration order; an empty dictionary gives an
        // empty list, which still serializes.
        List<KeyAndValue<TKey, TValue>> lst = new List<KeyAndValue<TKey, TValue>>();
        foreach(KeyValuePair<TKey, TValue> pair in dic)
        {
            lst.Add(new KeyAndValue<TKey, TValue>(pair));
        }
        return lst;
    }
 
	// 把List转成Dictionary
    public static Dictionary<TKey, TValue> ConvertListToDictionary<TKey, TValue>(List<KeyAndValue<TKey, TValue>> lst)
    {
        Dictionary<TKey, TValue> dic = new Dictionary<TKey, TValue>();
        foreach(KeyAndValue<TKey, TValue> keyValue in lst)
        {
            // Add, unlike the indexer, throws ArgumentException on a duplicate key, so a file that
            // repeats a key fails to load instead of keeping the last value.
            dic.Add(keyValue.Key, keyValue.Value);
        }
        return dic;
    }
 
    public static void XmlSerialize<TKey, TValue>(string fileName, Dictionary<TKey, TValue> dic)
    {
        List<KeyAndValue<TKey, TValue>> lst = ConvertDictionaryToList<TKey, TValue>(dic);
		
		XmlSerializer xml = new XmlSerializer(typeof(List<KeyAndValue<TKey, TValue>>));
		// The false arguments overwrite any existing file and leave out the UTF-8 byte order mark;
		// XmlDeserialize reads it back with the same encoding.
		StreamWriter writer = new StreamWriter(fileName, false, new UTF8Encoding(false));
		xml.Serialize(writer, lst);
		writer.Close();
    }

    public static void XmlEncriptSerialize<TKey, TValue>(string fileName, string encriptkey, string encriptvector, Dictionary<TKey, TValue> dic)
    {
        List<KeyAndValue<TKey, TValue>> lst = ConvertDictionaryToList<TKey, TValue>(dic);

        // The XML is built in memory so that the whole text can be encrypted as one UTF-8 byte
        // array before anything is written.
        StringWriter textWriter = new StringWriter();
        // type of key and value
        XmlSerializer xml = new XmlSerializer(typeof(List<KeyAndValue<TKey, TValue>>));
        xml.Serialize(textWriter, lst);
        byte[] encrtextbyte = AesCryptography.Encrypt(Encoding.UTF8.GetBytes(textWriter.ToString()), encriptkey, encriptvector);

        // Create the file.
        FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write);
        // The file holds only the encrypted bytes, with no header, because FileMode.Create
        // truncates any older content.
        fs.Write(encrtextbyte, 0, encrtextbyte.Length);
        fs.Close();
        textWriter.Close();
    }
 
    public static Dictionary<TKey, TValue>  XmlDeserialize<TKey, TValue>(string fileName)
    {
        // A missing file returns null instead of throwing, so callers must check for null before
        // using the result.
        if (!File.Exists(fileName))
        {
            return null;
        }
 
        XmlSerializer xml = new XmlSerializer(typeof(List<KeyAndValue<TKey, TValue>>));
        StreamReader reader = new StreamReader(fileName, new UTF8Encoding(false));
        List<KeyAndValue<TKey, TValue>> lst = (List<KeyAndValue<TKey, TValue>>)xml.Deserialize(reader);
        reader.Close();
 
        Dictionary<TKey, TValue> dic = ConvertListToDictionary<TKey, TValue>(lst);
 
        return dic;
    }

    public static Dictionary<TKey, TValue> XmlDecodeDeserialize<TKey, TValue>(string fileName, string decodekey, string decodevector)
    {
        if (!File.Exists(fileName))
        {
            return null;
        }

        // The whole file is read into one buffer sized to its length, decrypted as a unit, and
        // then decoded as UTF-8 to recover the XML text.
        FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
        byte[] encrtextbyte = new byte[fs.Length];
        fs.Read(encrtextbyte, 0, encrtextbyte.Length);
        encrtextbyte = AesCryptography.Decrypt(encrtextbyte, decodekey, decodevector);
        string decodetext = Encoding.UTF8.GetString(encrtextbyte);

        XmlSerializer xml = new XmlSerializer(typeof(List<KeyAndValue<TKey, TValue>>));
        StringReader reader = new StringReader(decodetext);

        List<KeyAndValue<TKey, TValue>> lst = (List<KeyAndValue<TKey, TValue>>)xml.Deserialize(reader);
        fs.Close();
        reader.Close();
        Dictionary<TKey, TValue> dic = ConvertListToDictionary<TKey, TValue>(lst);

        return dic;
    }

  
}
