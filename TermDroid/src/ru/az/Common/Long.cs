namespace ru.az.Common
{
    using System.Globalization;

    /// <summary>
    /// A boxed 64-bit number: an object's code as the transport reads and writes it.
    /// </summary>
    public class Long
    {
        private long value;

        public Long(long value)
        {
            this.value = value;
        }

        public Long(string value)
        {
            this.value = long.Parse(value, CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
