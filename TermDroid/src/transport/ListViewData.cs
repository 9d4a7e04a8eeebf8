namespace transport
{
    /// <summary>
    /// One row of a containerlist control; Style holds the row's five ';'-separated styling parts.
    /// </summary>
    public class ListViewData
    {
        public ListViewData(string code, string status, string label, string style)
        {
            Code = code;
            Status = status;
            Label = label;
            Style = style;
        }

        public string Code { get; }

        public string Status { get; }

        public string Label { get; }

        public string Style { get; }
    }
}
