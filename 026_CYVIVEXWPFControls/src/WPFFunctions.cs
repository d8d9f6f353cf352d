/*
 * Converts a System.Drawing image into a WPF Image control by way of PNG bytes.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CYVIVEX.WPF.Controls
{
    public static class WPFFunctions
    {
        public static System.Windows.Controls.Image WFormsImageToWPFImage(System.Drawing.Image DrawingImage)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            // PNG encoding keeps transparency. The bytes are then copied into a second stream,
            // which is handed to the bitmap as its source and left open.
            DrawingImage.Save(ms, System.Drawing.Imaging.ImageFormat.Png);

            System.Windows.Media.Imaging.BitmapImage bmp = new System.Windows.Media.Imaging.BitmapImage();
            bmp.BeginInit();
            bmp.StreamSource = new System.IO.MemoryStream(ms.ToArray());
            bmp.EndInit();

            System.Windows.Controls.Image img = new System.Windows.Controls.Image();
            img.Source = bmp;
            return img;
        }
    }
}
