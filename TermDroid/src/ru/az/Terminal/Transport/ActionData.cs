/*
 * Holds one form action read from server XML. buildPart takes flags, texts and styling from the
 * element's attributes and a nested method object from its children, leaving the reader on the
 * element's end. writePart emits nothing.
 */
namespace ru.az.Terminal.Transport
{
    using System.Xml;

    /// <summary>
    /// A form action (button or key); getObject, when set, is sent instead of the panel's object.
    /// </summary>
    public class ActionData : Part
    {
        private MethodObject obj;
        private string actionCode;
        private string key;
        private string label;
        private bool system;
        /// <summary>
        /// Defaults to true, so an action closes its form unless told otherwise; buildPart keeps
        /// that default when the attribute is missing.
        /// </summary>
        private bool closeForm = true;
        private int fontSize;
        private string fontColor;
        private int fontStyle;
        private string backGroundColor;

        public ActionData()
        {
        }

        public ActionData(MethodObject obj, string actionCode, string key, string label)
        {
            this.obj = obj;
            this.actionCode = actionCode;
            this.key = key;
            this.label = label;
        }

        public MethodObject getObject()
        {
            return obj;
        }

        public string getActionCode()
        {
            return actionCode;
        }

        public string getKey()
        {
            return key;
        }

        public string getLabel()
        {
            return label;
        }

        public bool isSystem()
        {
            return system;
        }

        public bool isCloseForm()
        {
            return closeForm;
        }

        public void setCloseForm(bool closeForm)
        {
            this.closeForm = closeForm;
        }

        public int getFontSize()
        {
            return fontSize;
        }

        public string getFontColor()
        {
            return fontColor;
        }

        public int getFontStyle()
        {
            return fontStyle;
        }

        public string getBackGroundColor()
        {
            return backGroundColor;
        }

        public void buildPart(XmlReader reader)
        {
            actionCode = reader.GetAttribute("code");
            key = reader.GetAttribute("key");
            label = reader.GetAttribute("label");
            // system is set only by exactly "1", while closeform is cleared only by exactly "0";
            // any other value, or none, leaves the defaults.
            system = "1".Equals(reader.GetAttribute("system"));
            closeForm = !"0".Equals(reader.GetAttribute("closeform"));
            // A missing or non-numeric fontsize or fontstyle leaves 0, because TryParse writes 0
            // on failure.
            int.TryParse(reader.GetAttribute("fontsize"), out fontSize);
            fontColor = reader.GetAttribute("fontcolor");
            int.TryParse(reader.GetAttribute("fontstyle"), out fontStyle);
            backGroundColor = reader.GetAttribute("backgroundcolor");
            ControlData.readChildren(reader, r =>
            {
                // Only a method object child is used, and if several appear the last one wins;
                // other children pass by unread.
                if (r.Name == MethodObject.NAME)
                {
                    obj = new MethodObject();
                    obj.buildPart(r);
                }
            });
        }

        public void writePart(XmlWriter writer)
        {
        }
    }
}
