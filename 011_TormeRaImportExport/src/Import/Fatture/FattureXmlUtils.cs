/*
 * Converts objects to and from XML text with XmlSerializer, entirely in memory. The list-specific
 * pair handles lists of SuddivisioneImporto and does the same as the generic pair used with that
 * type. Text produced by either GetXml reads back with the matching deserializer. A new serializer
 * is built on every call.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace TormeRa.ImportExport.Import.Fatture
{
    public static class FattureXmlUtils
    {
        public static string GetXml(List<SuddivisioneImporto> suddivisioneImporti)
        {
            var serializer = new XmlSerializer(typeof (List<SuddivisioneImporto>));
            // Writing to a StringWriter makes the XML declaration state utf-16, whatever encoding
            // the string is later saved in.
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, suddivisioneImporti);
                return writer.ToString();
            }
        }

        public static List<SuddivisioneImporto> GetSuddivisioniImporti(string xmlData)
        {
            var serializer = new XmlSerializer(typeof(List<SuddivisioneImporto>));
            using (var reader = new StringReader(xmlData))
            {
                return (List<SuddivisioneImporto>)serializer.Deserialize(reader);
            }
        }

        public static string GetXml<T>(T data)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, data);
                return writer.ToString();
            }
        }

        public static T DeserializeXml<T>(string xml)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StringReader(xml))
            {
                return (T) serializer.Deserialize(reader);
            }
        }

    }
}
