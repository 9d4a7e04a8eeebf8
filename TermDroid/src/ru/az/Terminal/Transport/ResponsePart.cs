/*
 * Wraps at most one MethodObject in a "response" element: buildPart scans the children and keeps
 * an object element it finds, and writePart writes the element with the object nested inside when
 * one is set.
 */
namespace ru.az.Terminal.Transport
{
    using System.Xml;

    public class ResponsePart : Part
    {
        public const string NAME = "response";

        private MethodObject resObj;

        public MethodObject getObject()
        {
            return this.resObj;
        }

        public void setObject(MethodObject resObj)
        {
            this.resObj = resObj;
        }

        public void buildPart(XmlReader reader)
        {
            // An empty response has no end element to wait for.
            if (reader.Name != NAME || reader.IsEmptyElement) return;

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == MethodObject.NAME)
                {
                    MethodObject mo = new MethodObject();
                    mo.buildPart(reader);
                    // Each object element replaces the previous one, so with several only the last
                    // stays.
                    this.resObj = mo;
                }
                // MethodObject.buildPart does not advance the reader, so this loop itself reads
                // through the object's nodes until the response end.
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == NAME)
                {
                    break;
                }
            }
        }

        public void writePart(XmlWriter writer)
        {
            writer.WriteStartElement(NAME);
            if (this.resObj != null)
            {
                this.resObj.writePart(writer);
            }
            writer.WriteEndElement();
        }
    }
}
