/*
 * An immutable record of one container cell. Every field stays the raw attribute text, so counts
 * and colour are strings. It derives from Java.Lang.Object so that Android APIs taking Java
 * objects can hold it.
 */
namespace transport
{
    /// <summary>
    /// One cell of a container control, as read from a data item.
    /// </summary>
    public class ContainerData : Java.Lang.Object
    {
        public ContainerData(string id, string label, string place, string plancount, string fixedcount, string color, string status)
        {
            Id = id;
            Label = label;
            Place = place;
            Plancount = plancount;
            Fixedcount = fixedcount;
            Color = color;
            Status = status;
        }

        public string Id { get; }

        public string Label { get; }

        public string Place { get; }

        public string Plancount { get; }

        public string Fixedcount { get; }

        public string Color { get; }

        public string Status { get; }
    }
}
