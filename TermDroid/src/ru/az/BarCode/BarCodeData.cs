namespace ru.az.BarCode
{
    /// <summary>
    /// One scan: the code read and its symbology.
    /// </summary>
    public class BarCodeData
    {
        public BarCodeData(string code, BarCodeType type)
        {
            Code = code;
            Type = type;
        }

        public string Code { get; }

        public BarCodeType Type { get; }
    }
}
