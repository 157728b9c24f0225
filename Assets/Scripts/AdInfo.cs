/*
 * Maps an XML document with a feed root onto objects through XmlSerializer: two main provider
 * strings plus a list of per-provider entries, each keyed by an id attribute.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("feed")]
public class AdInfo
{
    [XmlElement("mainImageAdProvider")]
    public string mainImageAdProvider;

    [XmlElement("mainVideoAdProvider")]
    public string mainVideoAdProvider;

    [XmlArray("adProviderEntries")]
    [XmlArrayItem("entry")]
    public List<AdInfoEntry> entrys = new List<AdInfoEntry>(); 
}

public class AdInfoEntry
{
    [XmlAttribute("id")]
    public string id;

    [XmlElement("active")]
    public int active;

    [XmlElement("imageAdFallback")]
    public string imageAdFallback;

    [XmlElement("videoAdFallback")]
    public string videoAdFallback;
}
