/*
 * Names barcode symbologies as enum values, with ANY as the last member.
 */
namespace ru.az.BarCode
{
    public enum BarCodeType
    {
        CODABAR, CODE39, CODE128, CODE93, EAN8, EAN13, EAN128, I2OF5, UPCE, UPCA, ANY
    }
}
