/*
 * Defines the contract each transport piece follows: build from XmlReader, write to XmlWriter.
 */
namespace ru.az.Terminal.Transport
{
    using System.Xml;

    public interface Part
    {
        void buildPart(XmlReader reader);
        void writePart(XmlWriter writer);
    }
}
