/*
 * Maps an XML document with root gpext to objects. Each groupe element becomes a category with
 * name and displayname attributes, and the text of each of its extension elements is read into
 * extName. LoadFromFile passes the file to XmlLoader and casts the result.
 */
using ObraTec.XMLSerialization;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ObraTec.CategoryManagement
{
    [Serializable]
    [XmlRoot("gpext")]
    public class FBExtension
    {
        [XmlElement("groupe")]
        public List<CategoryFBExtension> Categories;

        public static FBExtension LoadFromFile(string FilePath)
        {
            // The as cast yields null instead of throwing when the returned object is not an
            // FBExtension.
            return XmlLoader.DeserializeXmlFile(typeof(FBExtension), FilePath) as FBExtension;
        }
    }

    public class CategoryFBExtension
    {
        [XmlAttribute("name")]
        public string name { get; set; }

        [XmlAttribute("displayname")]
        public string displayname { get; set; }

        [XmlElement("extension")]
        public List<ExtensionFBExtension> FBExtensions;
    }

    public class ExtensionFBExtension
    {
        [XmlText]
        public string extName { get; set; }
    }
}
