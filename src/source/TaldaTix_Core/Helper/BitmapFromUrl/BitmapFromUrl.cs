/*
 * Loads a BitmapImage from an absolute file path as given, or from a bare icon name resolved under
 * Resources/Icons at the application's site of origin through a pack URI.
 */
using System;

using System.Windows.Media.Imaging;

namespace TaldaTix.Helper.BitmapFromUrl
{
    public class BitmapFromUrl
    {
        public static BitmapImage GetFromUrl(string url)
        {
            string fileUrl = System.IO.Path.IsPathRooted(url) ? url : string.Format("pack://siteoforigin:,,,/Resources/Icons/{0}", url);
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(fileUrl, UriKind.Absolute);
            image.EndInit();
            return image;
        }
    }
}
