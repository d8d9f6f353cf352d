/*
 * Converts stored image data to a bitmap and back. A Base64 string or a raw byte array is decoded
 * with the base converter's DecodeBitmap. In the other direction, a BitmapSource is encoded with
 * EncodeBitmap and returned as a Base64 string.
 */
using System;
using System.Globalization;
using System.Windows.Media.Imaging;

namespace CYVIVEX.SmartModelling.UI.Converters
{
    public class SerializedToImageSourceConverter : ByteArrayToImageSourceConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // Null, any other type, or data that fails Base64 parsing or bitmap decoding
                // yields null, because the empty catch swallows the exception.
                if (value is string || value is byte[])
                {
                    try
                    {
                        byte[] raw = null;
                        if (value is string) raw = System.Convert.FromBase64String(value as string);
                        if (value is byte[]) raw = (byte[])value;

                        return DecodeBitmap(raw);
                    }
                    catch (Exception)
                    { }
                }
            }
            return null;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                if (value is BitmapSource)
                {
                    // The result is a Base64 string even when the bound source supplied a byte
                    // array, so a byte-array source receives a string back.
                    return System.Convert.ToBase64String(EncodeBitmap((BitmapSource)value));

                }
            }
            return null;
        }
    }
}
