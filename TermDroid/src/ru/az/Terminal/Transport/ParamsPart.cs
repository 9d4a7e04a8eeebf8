/*
 * Collects control values by code and writes them as a data element wrapping a PARAMS element,
 * with one child per code carrying a value attribute; buildPart reads that shape back.
 */
namespace ru.az.Terminal.Transport
{
    using System.Collections.Specialized;
    using System.Xml;

    /// <summary>
    /// Values of a panel's controls, keyed by control code, sent as data/PARAMS.
    /// </summary>
    public class ParamsPart : Part
    {
        public const string NAME = "data";
        public const string PARAMS = "PARAMS";
        public const string VALUE = "value";

        private ListDictionary values = new ListDictionary();

        public void setParam(string code, string value)
        {
            // The indexer replaces an existing code, so a control set twice keeps its last value.
            values[code] = value;
        }

        public void buildPart(XmlReader reader)
        {
            if (reader.Name != NAME) return;

            while (reader.Read())
            {
                // Every element except PARAMS, at any depth, becomes a param named by its tag; a
                // missing value attribute gives null.
                if (reader.NodeType == XmlNodeType.Element && reader.Name != PARAMS)
                {
                    setParam(reader.Name, reader.GetAttribute(VALUE));
                }
                // Stops at the first closing data tag, so nothing after this part is read.
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == NAME)
                {
                    break;
                }
            }
        }

        public void writePart(XmlWriter writer)
        {
            writer.WriteStartElement(NAME);
            writer.WriteStartElement(PARAMS);
            foreach (System.Collections.DictionaryEntry de in values)
            {
                writer.WriteStartElement((string)de.Key);
                writer.WriteAttributeString(VALUE, (string)de.Value);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
