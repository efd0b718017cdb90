/*
 * Records which Google item belongs to which Outlook item by their ID strings, and provides a
 * Dictionary that XmlSerializer can write and read back. WriteXml emits one item element per
 * entry, with a key element and a value element each filled by a per-type serializer; ReadXml
 * walks the same layout and adds the entries in order.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace LibGoogleTool
{
    /// <summary>
    /// 同期項目の ID を持つ.
    /// </summary>
    public interface IEntryItem
    {
        string EntryID { get; }
    }

    /// <summary>
    /// Google 側と Outlook 側の項目の対応.
    /// </summary>
    [Serializable]
    public class LinkData
    {
        public string GoogleId { get; set; }
        public string OutlookId { get; set; }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances when
        /// reading.
        /// </summary>
        public LinkData()
        {
        }

        /// <summary>
        /// Copies only the two EntryID strings; a null item throws NullReferenceException here.
        /// </summary>
        public LinkData(IEntryItem gItem, IEntryItem oItem) : this(gItem.EntryID, oItem.EntryID)
        {
        }

        public LinkData(string googleId, string outlookId)
        {
            GoogleId = googleId;
            OutlookId = outlookId;
        }
    }

    /// <summary>
    /// XmlSerializer で読み書きできる Dictionary.
    /// </summary>
    [XmlRoot("dictionary")]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        public XmlSchema GetSchema()
        {
            // Returning null is the usual answer for IXmlSerializable, where the serializer does
            // not use a schema.
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            var keySerializer = new XmlSerializer(typeof(TKey));
            var valueSerializer = new XmlSerializer(typeof(TValue));
            // IsEmptyElement has to be read before Read moves past the start tag. An empty
            // dictionary element has no end tag, so returning here keeps ReadEndElement from
            // failing.
            bool isEmpty = reader.IsEmptyElement;
            reader.Read();
            if (isEmpty) {
                return;
            }
            reader.MoveToContent();
            while (reader.NodeType != XmlNodeType.EndElement) {
                reader.ReadStartElement("item");
                reader.ReadStartElement("key");
                var key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement("value");
                var value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadEndElement();
                // Add throws ArgumentException on a repeated key, so a file with two items sharing
                // a key fails to load.
                this.Add(key, value);
                // Skips whitespace so that the loop test sees either the next item or the closing
                // dictionary tag.
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes only the item elements; the enclosing element is written by the XmlSerializer
        /// that calls this method.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            var keySerializer = new XmlSerializer(typeof(TKey));
            var valueSerializer = new XmlSerializer(typeof(TValue));
            foreach (var pair in this) {
                writer.WriteStartElement("item");
                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, pair.Key);
                writer.WriteEndElement();
                writer.WriteStartElement("value");
                valueSerializer.Serialize(writer, pair.Value);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }
}
