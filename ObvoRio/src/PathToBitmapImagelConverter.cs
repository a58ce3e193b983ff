/*
 * Turns a file path string into a decoded thumbnail image for binding. It returns null for values
 * that are not strings, for missing files and for decode failures. Converting back is not
 * supported.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.IO;

namespace ObvoRio
{
    public class PathToBitmapImagelConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            string file = value as string;
            if (file == null || !File.Exists(file))
            {
                return null;
            }
            BitmapImage bmi = new BitmapImage();
            try
            {
                bmi.BeginInit();
                // With OnLoad the whole image is read during EndInit, so the file is not held open
                // afterwards.
                bmi.CacheOption = BitmapCacheOption.OnLoad;
                // Decoding at 360 pixels wide saves memory; because no height is set, the height
                // scales to keep the aspect ratio.
                bmi.DecodePixelWidth = 360;
                bmi.UriSource = new Uri(file, UriKind.RelativeOrAbsolute);
                bmi.EndInit();
            }
            catch (Exception ex)
            {
                Locator.Logger.WriteException(ex);
                return null;
            }
            return bmi;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }


}
