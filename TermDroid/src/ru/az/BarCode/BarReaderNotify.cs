/*
 * Defines the callback signature that receives one BarCodeData value and returns nothing.
 */
namespace ru.az.BarCode
{
    public delegate void BarReaderNotify(BarCodeData data);
}
