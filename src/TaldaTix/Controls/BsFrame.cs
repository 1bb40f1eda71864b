using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TaldaTix.Controls;

/// <summary>Images shown in the window frame and views.</summary>
public static class BsFrame
{
    /// <summary>The window's icon from an image path or URI; null when none is given.</summary>
    public static ImageSource Icon(string source) => string.IsNullOrEmpty(source) ? null : CreateImage(source);

    /// <summary>An image loaded from a path or URI (file, pack or http).</summary>
    public static ImageSource CreateImage(string source) =>
        new BitmapImage(new Uri(source, UriKind.RelativeOrAbsolute));
}
