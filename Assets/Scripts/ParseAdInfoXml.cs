/*
 * Deserializes an XML string into an AdInfo with XmlSerializer; malformed XML throws, which
 * AdManager.ParseData catches and logs.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class ParseAdInfoXml
{
	public ParseAdInfoXml ()
	{
	}
	
	public AdInfo parseAdInfo(String xmlString)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(AdInfo));
		TextReader reader = new StringReader(xmlString);
		XmlReaderSettings settings = new XmlReaderSettings();
		// With a null resolver, external resources referenced in the XML are not fetched.
		settings.XmlResolver = null;
		return serializer.Deserialize(XmlReader.Create(reader, settings)) as AdInfo;
	}	
}
