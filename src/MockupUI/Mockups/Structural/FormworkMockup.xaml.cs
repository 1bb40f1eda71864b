/*
 * Fills the face list with seven fixed category rows, each with Top, Bottom and Side flags. Moving
 * any RGB slider reads all three sliders together, shows each value in its label, and paints the
 * swatch with the combined colour.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TaldaTix.Tools.MockupUI.Mockups.Structural;

/// <summary>Form Work — per-face checkboxes for each category and a colour preview swatch
/// driven by the RGB sliders.</summary>
public partial class FormworkMockup : UserControl
{
    public sealed class FaceRow
    {
        public FaceRow(string category, bool top, bool bottom, bool side)
        {
            Category = category;
            Top = top;
            Bottom = bottom;
            Side = side;
        }

        public string Category { get; set; }
        public bool Top { get; set; }
        public bool Bottom { get; set; }
        public bool Side { get; set; }
    }

    public FormworkMockup()
    {
        InitializeComponent();
        FaceList.ItemsSource = new[]
        {
            new FaceRow("Floors", false, true, true),
            new FaceRow("Walls", false, true, true),
            new FaceRow("Stairs", false, false, true),
            new FaceRow("Foundations", false, true, true),
            new FaceRow("Slab Edge", false, true, true),
            new FaceRow("Structural Framing", false, false, true),
            new FaceRow("Mass / Generic", false, true, false),
        };
    }

    private void Rgb_Changed(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
        // Slider value events can fire while the XAML is still loading, before these fields are
        // assigned, so the handler returns until all of them exist.
        if (RField is null || GField is null || BField is null || Swatch is null) return;
        // The byte cast drops any fraction, so 127.8 becomes 127.
        var r = (byte)RField.Value;
        var g = (byte)GField.Value;
        var b = (byte)BField.Value;
        RValue.Text = r.ToString();
        GValue.Text = g.ToString();
        BValue.Text = b.ToString();
        Swatch.Background = new SolidColorBrush(Color.FromRgb(r, g, b));
    }
}
