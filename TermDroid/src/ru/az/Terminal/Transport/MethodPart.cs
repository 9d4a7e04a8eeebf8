/*
 * Holds one facade call and moves it to and from XML under a "method" element. buildPart reads the
 * action, facade and facadecode attributes, then hands the reader to MethodObject.buildPart for
 * each matching child of "objects". writePart emits the same shape, writing only the attributes
 * that are set. The objects array is shared between the two directions: addObject grows it one
 * entry at a time, and a later buildPart with a non-empty objects section replaces whatever was
 * added.
 */
namespace ru.az.Terminal.Transport
{
    using System;
    using System.Collections;
    using System.Xml;

    /// <summary>
    /// One call to a business facade: action and facade ids, optional facade code, and the objects
    /// it acts on.
    /// </summary>
    public class MethodPart : Part
    {
        //xml
        public const string NAME = "method";
        public const string ACTION = "action";
        public const string FACADE = "facade";
        public const string FACADE_CODE = "facadecode";
        public const string OBJECTS = "objects";

        //fields
        private ru.az.Common.Long action;
        private ru.az.Common.Long facade;
        private string facadeCode = null;
        private MethodObject[] objects;

        /*        Getters and setters: start         */

        public ru.az.Common.Long getAction()
        {
            return this.action;
        }

        public void setAction(long action)
        {
            this.action = new ru.az.Common.Long(action);
        }

        public ru.az.Common.Long getFacade()
        {
            return this.facade;
        }

        public void setFacade(long facade)
        {
            this.facade = new ru.az.Common.Long(facade);
        }

        public string getFacadeCode()
        {
            return facadeCode;
        }

        public void setFacadeCode(string facadeCode)
        {
            this.facadeCode = facadeCode;
        }

        /// <summary>
        /// Returns the live array, not a copy, so changes to its elements show in the part. It is
        /// null until an object is added or read.
        /// </summary>
        public MethodObject[] getObjects()
        {
            return this.objects;
        }

        /*        Getters and setters: end         */

        public void addObject(MethodObject obj)
        {
            // Each call copies into a new array one longer than before. For example, the third
            // call copies two references and puts obj at index 2, so adding n objects one by one
            // copies about n*n/2 references.
            MethodObject[] newObjects;
            if (objects != null)
            {
                newObjects = new MethodObject[objects.Length + 1];
                for (int i = 0; i < objects.Length; i++)
                {
                    newObjects[i] = objects[i];
                }
                newObjects[objects.Length] = obj;
                objects = newObjects;
            }
            else
            {
                newObjects = new MethodObject[1];
                newObjects[0] = obj;
                objects = newObjects;
            }
        }


        public void buildPart(XmlReader reader)
        {
            // Only reads when positioned on a "method" element.
            if (reader.Name != NAME) return;

            // A missing attribute leaves the current value, so values set in code before reading
            // survive when the XML omits them.
            if (reader.GetAttribute(ACTION) != null)
            {
                action = new ru.az.Common.Long(reader.GetAttribute(ACTION));
            }
            if (reader.GetAttribute(FACADE) != null)
            {
                facade = new ru.az.Common.Long(reader.GetAttribute(FACADE));
            }
            if (reader.GetAttribute(FACADE_CODE) != null)
            {
                facadeCode = reader.GetAttribute(FACADE_CODE);
            }

            // Scanning runs until the method's end element, and elements outside "objects" are
            // passed over.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == OBJECTS)
                {
                    // An empty "objects" element ends the read at once and leaves objects as they
                    // were, without reaching the method's end element.
                    if (reader.IsEmptyElement)
                    {
                        return;
                    }
                    ArrayList objs = new ArrayList();
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == MethodObject.NAME)
                        {
                            MethodObject mo = new MethodObject();
                            // MethodObject.buildPart has to stop on its own end element. Any
                            // nested object elements it leaves unread would be added here as more
                            // objects.
                            mo.buildPart(reader);
                            objs.Add(mo);
                        }
                        if (reader.NodeType == XmlNodeType.EndElement && reader.Name == OBJECTS)
                        {
                            break;
                        }
                    }
                    // A non-empty "objects" replaces any objects added before; zero matching
                    // children gives an empty array, not null.
                    objects = new MethodObject[objs.Count];
                    objs.CopyTo(objects);
                }
                // After the objects block the reader sits on the objects end element, which does
                // not match here, so reading goes on to the method's own end.
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == NAME)
                {
                    break;
                }
            }
        }

        public void writePart(XmlWriter writer)
        {
            writer.WriteStartElement(NAME);
            // Attributes can only be written while the start tag is open, so they come before the
            // objects child.
            if (this.action != null)
            {
                writer.WriteAttributeString(ACTION, this.action.ToString());
            }
            if (this.facade != null)
            {
                writer.WriteAttributeString(FACADE, this.facade.ToString());
            }
            if (this.facadeCode != null)
            {
                writer.WriteAttributeString(FACADE_CODE, this.facadeCode);
            }

            // The objects element is always written, empty when there are none.
            writer.WriteStartElement(OBJECTS);
            if (this.objects != null)
            {
                for (int i = 0; i < this.objects.Length; i++)
                {
                    // Each object writes its own element inside "objects", in array order.
                    this.objects[i].writePart(writer);
                }
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }
    }
}
