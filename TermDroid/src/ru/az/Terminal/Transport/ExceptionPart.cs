/*
 * Reads and writes the server's error element. buildPart takes the code and message attributes
 * only when the reader is on an exception element, and writePart writes them back, leaving out any
 * that are null.
 */
namespace ru.az.Terminal.Transport
{
    using System.Xml;

    /// <summary>
    /// Error reply from the server: a code that form exception handlers match, and a message for
    /// the user.
    /// </summary>
    public class ExceptionPart : Part
    {
        public const string NAME = "exception";
        public const string CODE = "code";
        public const string MESSAGE = "message";

        private string code;
        private string message;

        public string getCode()
        {
            return code;
        }

        public string getMessage()
        {
            return message;
        }

        public void buildPart(XmlReader reader)
        {
            // On any other element nothing is read, so code and message stay null.
            if (reader.Name != NAME) return;

            code = reader.GetAttribute(CODE);
            message = reader.GetAttribute(MESSAGE);
        }

        public void writePart(XmlWriter writer)
        {
            writer.WriteStartElement(NAME);
            if (code != null)
            {
                writer.WriteAttributeString(CODE, code);
            }
            if (message != null)
            {
                writer.WriteAttributeString(MESSAGE, message);
            }
            writer.WriteEndElement();
        }
    }
}
