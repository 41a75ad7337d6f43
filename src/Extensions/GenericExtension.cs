/*
 * Extension methods that convert objects to and from XML with DataContractSerializer, either as
 * strings or as files. Reading uses an XmlTextReader with DTD processing prohibited, so input that
 * contains a DTD raises an XmlException. Writing takes the contract from the object's runtime
 * type.
 */
using System;
using System.IO;
using System.Xml;
using System.Runtime.Serialization;

namespace ObraTec.Extensions
{
    public static class GenericExtension
    {
        /// <summary>
        ///  'this' is : SERIALIZED STRING to be converted to T
        /// </summary>
        public static T Deserialize<T>(this String serialized)
        {
            // The contract is typeof(T), so the XML root must match T's data contract name and
            // namespace, otherwise ReadObject throws a SerializationException.
            DataContractSerializer deserializer =
                new DataContractSerializer(typeof(T));
            using (StringReader reader =
                new StringReader(serialized))
            {
                using (XmlTextReader xmlReader =
                    new XmlTextReader(reader))
                {
                    xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                    return (T)deserializer.ReadObject(xmlReader);
                }
            }
        }
        /// <summary>
        ///  'this' is : T
        /// </summary>
        public static T DeserializeFromFile<T>(this T obj, string FilePath)
        {
            // The obj argument only fixes T and its value is never read, so the method can be
            // called on a null receiver.
            DataContractSerializer deserializer =
                new DataContractSerializer(typeof(T));
            using (StreamReader reader =
                new StreamReader(FilePath))
            {
                using (XmlTextReader xmlReader =
                    new XmlTextReader(reader))
                {
                    xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                    return (T)deserializer.ReadObject(xmlReader);
                }
            }
        }
        public static string Serialize<T>(this T obj)
        {
            // Using obj.GetType() instead of typeof(T) means a derived instance is written with
            // its own contract. A null obj throws NullReferenceException here.
            DataContractSerializer serializer =
                new DataContractSerializer(obj.GetType());
            using (StringWriter writer = new StringWriter())
            {
                using (XmlTextWriter xmlWriter =
                    new XmlTextWriter(writer))
                {
                    serializer.WriteObject(xmlWriter, obj);
                    return writer.ToString(); //Your XML
                }
            }
        }

        public static void SerializeToFile<T>(this T obj, string FilePath)
        {
            DataContractSerializer serializer =
                new DataContractSerializer(obj.GetType());
            // StreamWriter creates the file at FilePath, or overwrites an existing one, and writes
            // UTF-8.
            using (StreamWriter writer = new StreamWriter(FilePath))
            {
                using (XmlTextWriter xmlWriter =
                    new XmlTextWriter(writer))
                {
                    serializer.WriteObject(xmlWriter, obj);
                    writer.Close();
                }
            }
        }
    }
}
