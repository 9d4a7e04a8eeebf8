/*
 * Describes one form control as sent by the server. Its code is the element's name, its look and
 * behaviour come from attributes, and bar code filters and list items come from child elements.
 * buildPart reads the metadata element, while the setListValues family reads a separate data
 * element for the same control into list, with the item type chosen by the caller. readChildren is
 * the shared walker that keeps each reader inside its own element. writePart emits nothing.
 */
namespace ru.az.Terminal.Transport
{
    using System;
    using System.Collections;
    using System.Xml;
    using transport;

    /// <summary>
    /// One form control: its metadata element (named by the code), its data and list items.
    /// </summary>
    public class ControlData : Part
    {
        private string code;
        private string label;
        private string type;
        private string data;
        private string action;
        private bool readOnly;
        private bool exceptBarcode;
        private bool horizontallyScrolling;
        /// <summary>
        /// rows starts at 1, and buildPart restores 1 when the attribute is missing or not a
        /// number.
        /// </summary>
        private int rows = 1;
        private int precision;
        private int maxScale;
        private int fontSize;
        private int fontStyle;
        private string fontColor;
        private string backGroundColor;
        private int labelFontSize;
        private int labelFontStyle;
        private string labelFontColor;
        private string labelBackGroundColor;
        private int maxContainers;
        private int columnsCount;
        /// <summary>
        /// These lists are only ever appended to, never cleared, so building the same instance
        /// twice duplicates their entries.
        /// </summary>
        private ArrayList barTypes = new ArrayList();
        private ArrayList barPrefixes = new ArrayList();
        /// <summary>
        /// Items keep arrival order, and duplicate codes stay as separate entries because nothing
        /// looks them up by key.
        /// </summary>
        private ArrayList list = new ArrayList();

        public ControlData()
        {
        }

        public ControlData(string code, string label, string type)
        {
            this.code = code;
            this.label = label;
            this.type = type;
        }

        public ControlData(string code, string label, string type, string data, string action)
        : this(code, label, type)
        {
            this.data = data;
            this.action = action;
        }

        public ControlData(string code, string label, string type, string data, string action,
            int fontSize, string fontColor, int fontStyle, string backGroundColor)
        : this(code, label, type, data, action)
        {
            this.fontSize = fontSize;
            this.fontColor = fontColor;
            this.fontStyle = fontStyle;
            this.backGroundColor = backGroundColor;
        }

        public string getCode()
        {
            return code;
        }

        public string getLabel()
        {
            return label;
        }

        public string getType()
        {
            return type;
        }

        public string getData()
        {
            return data;
        }

        public void setData(string data)
        {
            this.data = data;
        }

        public string getAction()
        {
            return action;
        }

        public bool isReadOnly()
        {
            return readOnly;
        }

        public bool isExceptBarcode()
        {
            return exceptBarcode;
        }

        public bool isHorizontallyScrolling()
        {
            return horizontallyScrolling;
        }

        public int getRows()
        {
            return rows;
        }

        public int getPrecision()
        {
            return precision;
        }

        public int getMaxScale()
        {
            return maxScale;
        }

        public int getFontSize()
        {
            return fontSize;
        }

        public int getFontStyle()
        {
            return fontStyle;
        }

        public string getFontColor()
        {
            return fontColor;
        }

        public string getBackGroundColor()
        {
            return backGroundColor;
        }

        public int getLabelFontSize()
        {
            return labelFontSize;
        }

        public int getLabelFontStyle()
        {
            return labelFontStyle;
        }

        public string getLabelFontColor()
        {
            return labelFontColor;
        }

        public string getLabelBackGroundColor()
        {
            return labelBackGroundColor;
        }

        public int getMaxContainers()
        {
            return maxContainers;
        }

        public int getColumnsCount()
        {
            return columnsCount;
        }

        public ArrayList getBarTypes()
        {
            return barTypes;
        }

        public ArrayList getBarPrefixes()
        {
            return barPrefixes;
        }

        public void addBarType(string barType)
        {
            barTypes.Add(barType);
        }

        public void addBarPrefix(string barPrefix)
        {
            barPrefixes.Add(barPrefix);
        }

        /// <summary>
        /// Entries are DictionaryEntry: key = item code, value = a string, ContainerData or
        /// ListViewData by control type.
        /// </summary>
        public ArrayList getList()
        {
            return list;
        }

        /// <summary>
        /// Adds one item directly, without checking for an existing code.
        /// </summary>
        public void setListValue(string code, string value)
        {
            list.Add(new DictionaryEntry(code, value));
        }

        public void setListValues(XmlReader reader)
        {
            // For a plain list, each item maps its code to the text of its value attribute.
            readList(reader, r => r.GetAttribute("value"));
        }

        public void setContainerListValues(XmlReader reader)
        {
            // For a container list, each item's attributes go into a ContainerData as raw strings.
            readList(reader, r => new ContainerData(r.GetAttribute("id"), r.GetAttribute("label"), r.GetAttribute("place"),
                r.GetAttribute("plancount"), r.GetAttribute("fixedcount"), r.GetAttribute("color"), r.GetAttribute("status")));
        }

        public void setListViewValues(XmlReader reader)
        {
            // For a list view, each item gives a code, status, label and style as strings.
            readList(reader, r => new ListViewData(r.GetAttribute("code"), r.GetAttribute("status"), r.GetAttribute("label"), r.GetAttribute("style")));
        }

        private void readList(XmlReader reader, Func<XmlReader, object> item)
        {
            // The data element's own value attribute becomes the control's data, replacing earlier
            // data, before the items are read.
            data = reader.GetAttribute("value");
            readChildren(reader, r =>
            {
                // Only elements named item become entries; a missing code attribute gives a null
                // key.
                if (r.Name == "item")
                {
                    list.Add(new DictionaryEntry(r.GetAttribute("code"), item(r)));
                }
            });
        }

        /// <summary>
        /// Hands each element inside the current one to onElement and stops on the current
        /// element's own end (at once for an empty element), so nothing after it is read.
        /// </summary>
        internal static void readChildren(XmlReader reader, Action<XmlReader> onElement)
        {
            // An empty element has no end tag, so reading on would step past it into its siblings.
            if (reader.IsEmptyElement)
            {
                return;
            }
            // The start tag's depth identifies its own end tag. A nested element with the same
            // name ends at a deeper depth, so it does not stop the loop.
            int depth = reader.Depth;
            while (reader.Read() && !(reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth))
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // Elements at every depth are passed here, not only direct children. A
                    // callback that reads ahead should stop on its own element's end so that this
                    // loop still meets the outer end tag.
                    onElement(reader);
                }
            }
        }

        public void buildPart(XmlReader reader)
        {
            // The control code is the element name itself; for example, an element named qty gives
            // the code "qty".
            code = reader.Name;
            type = reader.GetAttribute("type");
            label = reader.GetAttribute("label");
            action = reader.GetAttribute("action");
            // These flags are set only by exactly "1"; "true" or a missing attribute leaves them
            // false.
            readOnly = "1".Equals(reader.GetAttribute("readonly"));
            exceptBarcode = "1".Equals(reader.GetAttribute("exceptbarcode"));
            horizontallyScrolling = "1".Equals(reader.GetAttribute("horizontallyscrolling"));
            if (!int.TryParse(reader.GetAttribute("rows"), out rows))
            {
                rows = 1;
            }
            // A missing or bad number leaves 0 through TryParse, so callers cannot tell an absent
            // attribute from a 0.
            int.TryParse(reader.GetAttribute("precision"), out precision);
            int.TryParse(reader.GetAttribute("maxscale"), out maxScale);
            int.TryParse(reader.GetAttribute("fontsize"), out fontSize);
            int.TryParse(reader.GetAttribute("fontstyle"), out fontStyle);
            fontColor = reader.GetAttribute("fontcolor");
            backGroundColor = reader.GetAttribute("backgroundcolor");
            int.TryParse(reader.GetAttribute("labelfontsize"), out labelFontSize);
            int.TryParse(reader.GetAttribute("labelfontstyle"), out labelFontStyle);
            labelFontColor = reader.GetAttribute("labelfontcolor");
            labelBackGroundColor = reader.GetAttribute("labelbackgroundcolor");
            int.TryParse(reader.GetAttribute("maxcontainers"), out maxContainers);
            int.TryParse(reader.GetAttribute("columns"), out columnsCount);
            readChildren(reader, r =>
            {
                // Each bartype or barprefix child adds its value attribute in document order, and
                // other children are ignored.
                if (r.Name == "bartype")
                {
                    barTypes.Add(r.GetAttribute("value"));
                }
                if (r.Name == "barprefix")
                {
                    barPrefixes.Add(r.GetAttribute("value"));
                }
            });
        }

        public void writePart(XmlWriter writer)
        {
        }
    }
}
