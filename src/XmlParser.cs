/*
 * Maps a whole List<T> to one XML document and back through an XmlSerializer built on each call;
 * only the public fields and properties of T are kept.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Reads and writes a list of items as an XML file. The flags are those of XmlReaderSettings and
/// XmlWriterSettings.
/// </summary>
public static class XmlParser
{
    public static List<T> Read<T>(string path, bool ignoreWhitespace, bool ignoreComments)
    {
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.IgnoreWhitespace = ignoreWhitespace;
        settings.IgnoreComments = ignoreComments;
        using (XmlReader reader = XmlReader.Create(path, settings))
        {
            // A root element that does not match the list type makes Deserialize throw
            // InvalidOperationException, and the using still closes the file.
            return (List<T>)new XmlSerializer(typeof(List<T>)).Deserialize(reader);
        }
    }

    public static void Write<T>(List<T> items, string path, bool indent, bool newLineOnAttributes, bool omitXmlDeclaration)
    {
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = indent;
        settings.NewLineOnAttributes = newLineOnAttributes;
        settings.OmitXmlDeclaration = omitXmlDeclaration;
        // XmlWriter.Create replaces any file at path, and the file is complete only once disposing
        // the writer flushes it at the end of this block.
        using (XmlWriter writer = XmlWriter.Create(path, settings))
        {
            new XmlSerializer(typeof(List<T>)).Serialize(writer, items);
        }
    }
}
