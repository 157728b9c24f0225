/*
 * Does the same deserialization as ParseAdInfoXml for any class type T with a public parameterless
 * constructor.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class ParseXml<T> where T : class, new()
{
	public ParseXml ()
	{
	}
	
	public T parse(String xmlString)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		TextReader reader = new StringReader(xmlString);
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.XmlResolver = null;
		// XML that doesn't match T makes Deserialize throw InvalidOperationException rather than
		// return null.
		return serializer.Deserialize(XmlReader.Create(reader, settings)) as T;
	}	
}
