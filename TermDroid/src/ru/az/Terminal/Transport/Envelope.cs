namespace ru.az.Terminal.Transport
{
    using System.Collections.Specialized;
    using System.Xml;

    /// <summary>
    /// One request or reply: its parts keyed by element name, plus the Context that replies are
    /// shown in.
    /// </summary>
    public class Envelope : Part
    {
        public const string NAME = "envelope";

        private ListDictionary parts = new ListDictionary();

        public Android.Content.Context Context { get; set; }

        public void setPart(string name, Part part)
        {
            parts[name] = part;
        }

        public Part getPart(string name)
        {
            return (Part)parts[name];
        }

        private static Part newPart(string name)
        {
            switch (name)
            {
                case SessionPart.NAME: return new SessionPart();
                case MethodPart.NAME: return new MethodPart();
                case ParamsPart.NAME: return new ParamsPart();
                case Form.TAG_FORM: return new Form();
                case ResponsePart.NAME: return new ResponsePart();
                case ExceptionPart.NAME: return new ExceptionPart();
            }
            return null;
        }

        /// <summary>
        /// Each child is handed over as its own subtree, so a part that reads past its end (or an
        /// empty element) cannot swallow the parts after it.
        /// </summary>
        public void buildPart(XmlReader reader)
        {
            if (reader.Name != NAME) return;

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    string name = reader.Name;
                    Part part = newPart(name);
                    XmlReader sub = reader.ReadSubtree();
                    sub.Read();
                    if (part != null)
                    {
                        part.buildPart(sub);
                        setPart(name, part);
                    }
                    sub.Close();
                }
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == NAME)
                {
                    break;
                }
            }
        }

        public void writePart(XmlWriter writer)
        {
            writer.WriteStartElement(NAME);
            foreach (Part part in parts.Values)
            {
                part.writePart(writer);
            }
            writer.WriteEndElement();
        }
    }
}
