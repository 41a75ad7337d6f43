/*
 * Static helpers that read objects from XML files or streams with XmlSerializer and write objects
 * back as indented XML. The readers turn off external resolution on the XmlTextReader and report
 * failure as null or default(T) instead of throwing. The writers return a Boolean result, with
 * false for a null object, an empty path or stream, or an InvalidOperationException from
 * serialization. The untyped writer uses the object's runtime type, while the generic ones use the
 * declared T.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

namespace ObraTec.XMLSerialization
{
    public class XmlLoader
    {
      /// <summary>
      /// The private constructor leaves the static methods as the only way to use the class.
      /// </summary>
      private XmlLoader()
      {

      }

      /// <summary>
      /// Returns null when type is null, the path is empty or the file does not exist, and also
      /// when any exception occurs while reading.
      /// </summary>
      public static object DeserializeXmlFile(Type type, string FilePath)
      {
        object xmlData = null;

        try
        {
          if ((type != null) && (string.IsNullOrEmpty(FilePath) == false) && (File.Exists(FilePath) == true))
          {
            XmlSerializer serializer = new XmlSerializer(type);

            using (XmlTextReader Reader = new XmlTextReader(FilePath))
            {
              // A null resolver stops the reader from fetching external DTDs or entities that the
              // file references.
              Reader.XmlResolver = null;
              try
              {
                xmlData = serializer.Deserialize(Reader);
              }
              catch (InvalidOperationException)
              {
                // Deserialize wraps malformed XML and root-type mismatches in
                // InvalidOperationException, which gives null here; other errors reach the outer
                // catch and also give null.
                xmlData = null;
              }
            }
          }
        }
        catch(Exception)
        {
          xmlData = null;
        }

        return xmlData;
      }

      /// <summary>
      /// Returns default(T), e.g. null for a class or 0 for int, on every handled failure, so such
      /// a failure looks the same as a file holding that default value.
      /// </summary>
      public static T DeserializeXmlFile<T>(string FilePath)
      {
        object xmlData = null;
        T result = default(T);

        

        try
        {
          if ((string.IsNullOrEmpty(FilePath) == false) && (File.Exists(FilePath) == true))
          {
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            using (XmlTextReader Reader = new XmlTextReader(FilePath))
            {
              Reader.XmlResolver = null;
              try
              {
                xmlData = serializer.Deserialize(Reader);
              }
              catch (InvalidOperationException)
              {
                xmlData = null;
              }
            }
          }

          // The is test also rejects null, so a failed read leaves result at default(T).
          if (xmlData is T)
            try
            {
              result = (T)xmlData;
            }
            catch (InvalidCastException)
            {
                result = default(T);
            }
        }
        catch(Exception Ex)
        {
            // The message goes to the trace listeners before default(T) is returned.
            System.Diagnostics.Trace.Fail("DeserializeXmlFile<T> Exception : " + Ex.Message);
            result = default(T);
        }


        return result;

      }

      /// <summary>
      /// Stream counterpart of the untyped file reader; reading starts at the stream's current
      /// position.
      /// </summary>
      public static object DeserializeXmlStream(Type type, Stream TargetStream)
      {
        object xmlData = null;

        try
        {
          if ((type != null) && (TargetStream != null))
          {
            XmlSerializer serializer = new XmlSerializer(type);

            using (XmlTextReader Reader = new XmlTextReader(TargetStream))
            {
              Reader.XmlResolver = null;
              try
              {
                xmlData = serializer.Deserialize(Reader);
              }
              catch (InvalidOperationException)
              {
                xmlData = null;
              }
            }
          }
        }
        catch (Exception)
        {
          xmlData = null;
        }

        return xmlData;
      }


      /// <summary>
      /// Serializes by runtime type, so a derived object is written with its own members; the file
      /// is created or overwritten.
      /// </summary>
      public static bool SerializeObject(object TargetObject, string TargetFilePath, Encoding TargetEncoding)
      {
        bool Success = false;
        if ((TargetObject != null) && (string.IsNullOrEmpty(TargetFilePath) == false))
        {
          XmlSerializer serializer = new XmlSerializer(TargetObject.GetType());

          XmlWriterSettings settings = new XmlWriterSettings();
          settings.Indent = true;
          // The encoding is also named in the XML declaration, e.g. utf-8.
          settings.Encoding = TargetEncoding;

          using (XmlWriter writer = XmlWriter.Create(TargetFilePath, settings))
          {
            try
            {
                // Serialize reports types it cannot handle as InvalidOperationException, which
                // gives false; the using block still closes the writer.
                serializer.Serialize(writer, TargetObject);
             
                Success = true;
            }
            catch(InvalidOperationException)
            {
              Success = false;
            }
          }
        }

        return Success;
      }


      /// <summary>
      /// Pour la serialisation d'un objet : PAS de dérivation.
      /// </summary>
      public static bool SerializeObject<T>(T TargetObject, string TargetFilePath, Encoding TargetEncoding)
      {
          bool Success = false;
          // A null object or an empty path returns false without touching the file system.
          if ((TargetObject != null) && (string.IsNullOrEmpty(TargetFilePath) == false))
          {
              // Uses typeof(T) instead of the runtime type, so an instance of a subclass that T
              // does not declare fails with InvalidOperationException and returns false.
              XmlSerializer serializer = new XmlSerializer(typeof(T));

              XmlWriterSettings settings = new XmlWriterSettings();
              settings.Indent = true;
              settings.Encoding = TargetEncoding;

              using (XmlWriter writer = XmlWriter.Create(TargetFilePath, settings))
              {
                  try
                  {
                      serializer.Serialize(writer, TargetObject);

                      Success = true;
                  }
                  catch (InvalidOperationException)
                  {
                      Success = false;
                  }
              }
          }

          return Success;
      }

      public static bool SerializeStreamObject<T>(T TargetObject, Stream TargetStream, Encoding TargetEncoding)
      {
          bool Success = false;
          if ((TargetObject != null) && (TargetStream != null))
          {
              XmlSerializer serializer = new XmlSerializer(typeof(T));

              XmlWriterSettings settings = new XmlWriterSettings();
              settings.Indent = true;
              settings.Encoding = TargetEncoding;

              // CloseOutput keeps its default of false, so the caller's stream stays open after
              // the writer is disposed.
              using (XmlWriter writer = XmlWriter.Create(TargetStream, settings))
              {
                  try
                  {
                      serializer.Serialize(writer, TargetObject);

                      Success = true;
                  }
                  catch (InvalidOperationException)
                  {
                      Success = false;
                  }
              }
          }

          return Success;
      }



    }
}
