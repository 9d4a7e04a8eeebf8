/*
 * Reads a "form" XML element into a screen description: label, form class, sound file, timer
 * settings, timer action codes, exception handlers, controls and actions. buildPart walks the
 * reader forward one node at a time with one nested loop per section (tag, parameters with its
 * metadata and data parts, actions), each loop ending on its own end element and the outer loop
 * ending on the form's end element. Controls are created from the metadata part, and the data part
 * then feeds values into those same ControlData objects by matching element names to control
 * codes, so metadata must come before data in the XML for any value to land. getControls and
 * getActions hand out new arrays holding the same objects, while getTags and getTimerActions
 * return the live collections. writePart emits nothing.
 */
namespace ru.az.Terminal.Transport
{
    using System;
    using System.Collections;
    using System.Xml;
    using System.Collections.Specialized;

    public class Form : Part
    {

        public const string TAG_FORM = "form";
        public const string TAG_TAG = "tag";
        public const string TAG_ATTR = "attr";
        public const string TAG_ATTR_NAME = "name";
        public const string TAG_ATTR_VALUE = "value";
        public const string TAG_NAME = "code";
        public const string TAG_LABEL = "label";

        public const string TAG_PARAMETERS = "parameters";
        public const string TAG_PARAMS_META = "metadata";
        public const string TAG_PARAMS_DATA = "data";

        public const string TAG_ACTIONS = "actions";

        public const string TAG_PARAMS = "PARAMS";

        public const string CLASS_DYNAMIC = "DynamicForm";
        public const string CLASS_MAIN = "MainMenuForm";
        public const string CLASS_MENU = "MenuForm";
        public const string CLASS_LOGIN = "LoginForm";
        public const string CLASS_SETTINGS = "SettingsForm";
        public const string CLASS_IMAGE = "ImageForm";

        /// <summary>
        /// Starts as CLASS_DYNAMIC; the two-argument constructor sets it directly, and buildPart
        /// replaces it when the tag section holds an attr named class.
        /// </summary>
        private string formClass = CLASS_DYNAMIC;
        private string label;
        /// <summary>
        /// Stays 5000 unless a timer attr's value passes Int32.Parse; fSync turns true whenever a
        /// timer attr is seen, even if parsing fails, in which case the default interval remains.
        /// </summary>
        private int syncInterval = 5000;
        private bool fSync = false;
        private string soundFile;

        /// <summary>
        /// Only setTagValue writes here; buildPart never touches it.
        /// </summary>
        private ListDictionary tags = new ListDictionary();
        /// <summary>
        /// ControlData objects in metadata document order; the data section later updates these
        /// same objects rather than adding new ones.
        /// </summary>
        private ArrayList controls = new ArrayList();
        private ArrayList actions = new ArrayList();
        /// <summary>
        /// Searched in insertion order by getExceptionHandler, so when codes repeat only the first
        /// handler is ever returned.
        /// </summary>
        private ArrayList exceptionHandlers = new ArrayList();
        /// <summary>
        /// One string per onTimer attr, in document order; repeated onTimer attrs each add an
        /// entry.
        /// </summary>
        private ArrayList timerActions = new ArrayList();

        /// <summary>
        /// Sets label and class without parsing; a later buildPart overwrites the label from the
        /// form element's attribute.
        /// </summary>
        public Form(string label, string formClass)
        {
            this.label = label;
            this.formClass = formClass;
        }

        public Form()
        {
        }

        public string getLabel()
        {
            return this.label;
        }

        public string getFormClass()
        {
            return this.formClass;
        }

        /// <summary>
        /// The live dictionary, so changes made by the caller are seen by this form.
        /// </summary>
        public ListDictionary getTags()
        {
            return this.tags;
        }

        public int getTimerInterval()
        {
            return syncInterval;
        }

        public bool isSync()
        {
            return this.fSync;
        }

        public ArrayList getTimerActions()
        {
            return this.timerActions;
        }

        public string getSoundFile()
        {
            return this.soundFile;
        }

        /// <summary>
        /// The indexer adds a new key or replaces the value of an existing one; ListDictionary
        /// rejects a null key with ArgumentNullException.
        /// </summary>
        public void setTagValue(object key, object val)
        {
            tags[key] = val;
        }

        /// <summary>
        /// A new array per call, in metadata order; with no controls it has length zero.
        /// </summary>
        public ControlData[] getControls()
        {
            ControlData[] data = new ControlData[controls.Count];
            controls.CopyTo(data);
            return data;
        }

        public ActionData[] getActions()
        {
            ActionData[] data = new ActionData[actions.Count];
            actions.CopyTo(data);
            return data;
        }

        /// <summary>
        /// Linear scan; returns the first handler whose Code equals code, or null when none does.
        /// </summary>
        public ExceptionHandler getExceptionHandler(String code)
        {
            for (int i = 0; i < exceptionHandlers.Count; i++)
            {
                ExceptionHandler eh = (ExceptionHandler)exceptionHandlers[i];
                if (eh.Code == code)
                {
                    return eh;
                }
            }
            return null;
        }

        public void buildPart(XmlReader reader)
        {
            // The reader must already sit on the form element; on any other node nothing is parsed
            // and no state changes.
            if (reader.Name != TAG_FORM)
            {
                return;
            }
            // GetAttribute returns null when the attribute is absent, so the label becomes null
            // even if the constructor had set one.
            this.label = reader.GetAttribute(TAG_LABEL);
            // Each section loop below exits on its own end element, so the outer checks see that
            // end node and move on without matching it; an empty section has none and is skipped.
            while (reader.Read())
            {
                // The IsEmptyElement test matters because an empty tag element has no end element,
                // so the inner loop would otherwise read on into later sections.
                if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals(TAG_TAG) && !reader.IsEmptyElement)
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals(TAG_ATTR))
                        {
                            string name = reader.GetAttribute(TAG_ATTR_NAME);
                            // Each attr is expected to carry a name attribute; without one, name
                            // is null and Equals throws.
                            if (name.Equals("class"))
                            {
                                this.formClass = reader.GetAttribute(TAG_ATTR_VALUE);
                            }
                            if (name.Equals("sound"))
                            {
                                this.soundFile = reader.GetAttribute(TAG_ATTR_VALUE);
                            }
                            if (name.Equals("onTimer"))
                            {
                                this.timerActions.Add(reader.GetAttribute(TAG_ATTR_VALUE));
                            }
                            if (name.Equals("timer"))
                            {
                                // Any parse failure is swallowed: a missing value, text such as
                                // "abc" or a number beyond Int32 range all leave syncInterval at
                                // its previous value.
                                try
                                {
                                    this.syncInterval = Int32.Parse(reader.GetAttribute(TAG_ATTR_VALUE));
                                }
                                catch
                                {
                                }
                                this.fSync = true;
                            }
                            if (name.Equals("exceptionhandler"))
                            {
                                // The handler's three values come from attributes on the same attr
                                // element; any that are missing arrive as null.
                                ExceptionHandler eh = new ExceptionHandler(
                                 reader.GetAttribute(TAG_NAME),
                                 reader.GetAttribute("actioncode"),
                                 reader.GetAttribute("showmessage"));
                                this.exceptionHandlers.Add(eh);
                            }
                        }
                        // Leaves the tag loop; the outer loop then sees this end node and moves
                        // on.
                        if (reader.NodeType == XmlNodeType.EndElement && reader.Name == TAG_TAG)
                        {
                            break;
                        }
                    }
                }
                // The parameters section holds a metadata part that defines controls and a data
                // part that fills them.
                if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals(TAG_PARAMETERS) && !reader.IsEmptyElement)
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == TAG_PARAMS_META && !reader.IsEmptyElement)
                        {
                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals(TAG_PARAMS))
                                {
                                    // An empty PARAMS has no end element, so continue moves to the
                                    // next node instead of waiting for one.
                                    if (reader.IsEmptyElement)
                                    {
                                        continue;
                                    }
                                    while (reader.Read())
                                    {
                                        // Every child element here is treated as a control
                                        // definition and handed to ControlData.buildPart with the
                                        // reader on that element; the end check below then looks
                                        // at whatever node the reader was left on.
                                        if (reader.NodeType == XmlNodeType.Element)
                                        {
                                            ControlData control = new ControlData();
                                            control.buildPart(reader);
                                            controls.Add(control);
                                        }
                                        if (reader.NodeType == XmlNodeType.EndElement && reader.Name == TAG_PARAMS)
                                        {
                                            break;
                                        }
                                    }
                                }
                                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == TAG_PARAMS_META)
                                {
                                    break;
                                }
                            }
                        }
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == TAG_PARAMS_DATA && !reader.IsEmptyElement)
                        {
                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals(TAG_PARAMS))
                                {
                                    if (reader.IsEmptyElement)
                                    {
                                        continue;
                                    }
                                    while (reader.Read())
                                    {
                                        if (reader.NodeType == XmlNodeType.Element)
                                        {
                                            // Finds the first control whose code equals the
                                            // element name; elements with no matching control are
                                            // skipped, and with duplicate codes only the first
                                            // control receives the value.
                                            IEnumerator ienum = controls.GetEnumerator();
                                            while (ienum.MoveNext())
                                            {
                                                ControlData control = (ControlData)ienum.Current;
                                                if (control.getCode().Equals(reader.Name))
                                                {
                                                    // Chooses how the value is taken by control type:
                                                    // struct, graphic, listbox, container and
                                                    // containerlist are excluded here, so every other
                                                    // type simply copies the element's value attribute.
                                                    // For example, a "listbox" fails this test, passes
                                                    // the next one because it is neither container nor
                                                    // containerlist, and goes to setListValues.
                                                    if ((control.getType() != "struct") &&
                                                     (control.getType() != "graphic") &&
                                                     (control.getType() != "container") &&
                                                     (control.getType() != "listbox") &&
                                                     (control.getType() != "containerlist"))
                                                    {
                                                        control.setData(reader.GetAttribute(TAG_ATTR_VALUE));
                                                        break;
                                                    }
                                                    else
                                                    if ((control.getType() != "container") && (control.getType() != "containerlist"))
                                                    {
                                                        // struct, graphic and listbox controls read their
                                                        // values from the reader themselves, starting at the
                                                        // current element.
                                                        control.setListValues(reader);
                                                        break;
                                                    }
                                                    else
                                                    if (control.getType() == "container")
                                                    {
                                                        // Only the "container" type reaches this branch;
                                                        // "containerlist" falls through to
                                                        // setListViewValues.
                                                        control.setContainerListValues(reader);
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        control.setListViewValues(reader);
                                                        break;
                                                    }
                                                }
                                            }

                                        }
                                        // Ends this PARAMS block of the data part.
                                        if (reader.NodeType == XmlNodeType.EndElement && reader.Name == TAG_PARAMS)
                                        {
                                            break;
                                        }
                                    }
                                }
                                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == TAG_PARAMS_DATA)
                                {
                                    break;
                                }
                            }
                        }
                        // Both metadata and data parts are handled inside this loop, so either
                        // order of the two is accepted by the parser.
                        if (reader.NodeType == XmlNodeType.EndElement && reader.Name == TAG_PARAMETERS)
                        {
                            break;
                        }
                    }
                }
                if (reader.NodeType == XmlNodeType.Element && reader.Name == TAG_ACTIONS && !reader.IsEmptyElement)
                {
                    while (reader.Read())
                    {
                        // Only elements named action become ActionData; any other child of actions
                        // is ignored.
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == "action")
                        {
                            ActionData action = new ActionData();
                            action.buildPart(reader);
                            actions.Add(action);
                        }
                        if (reader.NodeType == XmlNodeType.EndElement && reader.Name == TAG_ACTIONS)
                        {
                            break;
                        }
                    }
                }
                // Ends parsing; without this the outer loop would keep reading past the form into
                // the rest of the document.
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == TAG_FORM)
                {
                    break;
                }
            }

        }

        /// <summary>
        /// Emits no XML for a form.
        /// </summary>
        public void writePart(XmlWriter writer)
        {
        }
    }
}
