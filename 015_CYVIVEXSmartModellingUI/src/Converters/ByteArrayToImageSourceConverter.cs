using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace CYVIVEX.SmartModelling.UI.Converters
{
    public class ByteArrayToImageSourceConverter : IValueConverter
    {
        /// <summary>
        /// Raw image bytes (any format WPF decodes) become a bitmap; anything else, and data that
        /// does not decode, gives null.
        /// </summary>
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is byte[])
            {
                try
                {
                    return DecodeBitmap((byte[])value);
                }
                catch (Exception)
                { }
            }
            return null;
        }

        /// <summary>
        /// A bitmap becomes its PNG bytes; anything else gives null.
        /// </summary>
        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is BitmapSource)
                return EncodeBitmap((BitmapSource)value);
            return null;
        }

        /// <summary>
        /// Decodes the whole image at once, so the returned bitmap no longer needs the bytes.
        /// </summary>
        protected BitmapSource DecodeBitmap(byte[] raw)
        {
            if (raw == null || raw.Length == 0)
                return null;
            using (var stream = new MemoryStream(raw))
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }

        protected byte[] EncodeBitmap(BitmapSource bitmap)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                return stream.ToArray();
            }
        }
    }
}
