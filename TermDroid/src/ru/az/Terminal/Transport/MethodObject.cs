/*
 * Carries an object's numeric class, state and code plus textual class and state codes, moved to
 * and from the attributes of a single "object" element. buildPart reads only attributes of the
 * element the reader is on and does not move the reader, so the caller's loop continues from that
 * element. Fields never set stay null, and writePart then leaves out the matching attribute.
 */
namespace ru.az.Terminal.Transport
{
    using System.Xml;
    
    public class MethodObject : Part
    {
        //xml
        public const string NAME = "object";
        public const string CLASS = "class";
        public const string CLASS_CODE = "classcode";
        public const string STATE = "state";
        public const string STATE_CODE = "statecode";
        public const string CODE = "code";

        //fields
        private ru.az.Common.Long objClass;
        private string objClassCode;
        private ru.az.Common.Long objState;
        private string objStateCode;
        private ru.az.Common.Long objCode;

        /*        Getters and setters: start         */

        public ru.az.Common.Long getObjClass()
        {
            return this.objClass;
        }

        public void setObjClass(long objClass)
        {
            this.objClass = new ru.az.Common.Long(objClass);
        }

        public string getObjClassCode()
        {
            return this.objClassCode;
        }

        public void setObjClassCode(string objClassCode)
        {
            this.objClassCode = objClassCode;
        }


        public ru.az.Common.Long getObjCode()
        {
            return this.objCode;
        }

        public void setObjCode(long objCode)
        {
            this.objCode = new ru.az.Common.Long(objCode);
        }

        public ru.az.Common.Long getObjState()
        {
            return this.objState;
        }

        public void setObjState(long objState)
        {
            this.objState = new ru.az.Common.Long(objState);
        }

        public string getObjStateCode()
        {
            return this.objStateCode;
        }

        public void setObjStateCode(string objStateCode)
        {
            this.objStateCode = objStateCode;
        }

        /*        Getters and setters: end         */

        public void buildPart(XmlReader reader)
        {
            // On any other element nothing is read and the fields keep their values.
            if (reader.Name != NAME) return;

            // Each attribute is copied only when present, so a value set earlier through a setter
            // survives when the XML lacks that attribute.
            if (reader.GetAttribute(CLASS) != null)
            {
                objClass = new ru.az.Common.Long(reader.GetAttribute(CLASS));
            }
            if (reader.GetAttribute(CLASS_CODE) != null)
            {
                objClassCode = reader.GetAttribute(CLASS_CODE);
            }
            if (reader.GetAttribute(STATE) != null)
            {
                objState = new ru.az.Common.Long(reader.GetAttribute(STATE));
            }
            if (reader.GetAttribute(STATE_CODE) != null)
            {
                objStateCode = reader.GetAttribute(STATE_CODE);
            }
            if (reader.GetAttribute(CODE) != null)
            {
                objCode = new ru.az.Common.Long(reader.GetAttribute(CODE));
            }
        }

        public void writePart(XmlWriter writer)
        {
            // Attributes are written in a fixed order (class, classcode, state, statecode, code),
            // and a fully unset object yields an element with no attributes.
            writer.WriteStartElement(NAME);
            if (this.objClass != null)
            {
                writer.WriteAttributeString(CLASS, this.objClass.ToString());
            }
            if (this.objClassCode != null)
            {
                writer.WriteAttributeString(CLASS_CODE, this.objClassCode);
            }
            if (this.objState != null)
            {
                writer.WriteAttributeString(STATE, this.objState.ToString());
            }
            if (this.objStateCode != null)
            {
                writer.WriteAttributeString(STATE_CODE, this.objStateCode);
            }
            if (this.objCode != null)
            {
                writer.WriteAttributeString(CODE, this.objCode.ToString());
            }
            writer.WriteEndElement();
        }
    }
}
