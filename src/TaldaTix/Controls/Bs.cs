/*
 * Defines three attached properties for the TaldaTix controls. Icon rebuilds a ContentControl's
 * content into a horizontal panel holding a BsIcon followed by the original content. Busy disables
 * the element while it is true. Unit only stores a string and has no change callback here.
 */
using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Controls;

/// <summary>Attached properties of the TaldaTix controls.</summary>
public static class Bs
{
    /// <summary>Icon (a BsIconKind name) shown before a button's content.</summary>
    public static readonly DependencyProperty IconProperty =
        DependencyProperty.RegisterAttached("Icon", typeof(string), typeof(Bs), new PropertyMetadata(null, OnIconChanged));
    /// <summary>True while the element's job runs: the element is disabled.</summary>
    public static readonly DependencyProperty BusyProperty =
        DependencyProperty.RegisterAttached("Busy", typeof(bool), typeof(Bs), new PropertyMetadata(false, OnBusyChanged));
    /// <summary>Unit of the value the element shows.</summary>
    public static readonly DependencyProperty UnitProperty =
        DependencyProperty.RegisterAttached("Unit", typeof(string), typeof(Bs), new PropertyMetadata(null));

    /// <summary>
    /// These are the standard get and set pair for each attached property, which XAML needs in
    /// order to use Bs.Icon, Bs.Busy and Bs.Unit.
    /// </summary>
    public static string GetIcon(DependencyObject d) => (string)d.GetValue(IconProperty);
    public static void SetIcon(DependencyObject d, string value) => d.SetValue(IconProperty, value);
    public static bool GetBusy(DependencyObject d) => (bool)d.GetValue(BusyProperty);
    public static void SetBusy(DependencyObject d, bool value) => d.SetValue(BusyProperty, value);
    public static string GetUnit(DependencyObject d) => (string)d.GetValue(UnitProperty);
    public static void SetUnit(DependencyObject d, string value) => d.SetValue(UnitProperty, value);

    private static void OnIconChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Elements that are not ContentControls are ignored, and so are null or empty icons, which
        // leave the current content as it is.
        if (d is not ContentControl control || string.IsNullOrEmpty((string)e.NewValue)) return;
        // The wrapper panel is tagged with IconProperty. Setting a new icon then takes the
        // original content back out of child 1 instead of wrapping the panel again, so no panels
        // build up inside each other.
        var content = control.Content is StackPanel old && old.Tag == IconProperty ? ((ContentPresenter)old.Children[1]).Content : control.Content;
        var panel = new StackPanel { Orientation = Orientation.Horizontal, Tag = IconProperty };
        // The icon is 14 units wide with a 6-unit gap before the content, and both are vertically
        // centred.
        panel.Children.Add(new BsIcon { Kind = (string)e.NewValue, Size = 14, Margin = new Thickness(0, 0, 6, 0), VerticalAlignment = VerticalAlignment.Center });
        panel.Children.Add(new ContentPresenter { Content = content, VerticalAlignment = VerticalAlignment.Center });
        control.Content = panel;
    }

    private static void OnBusyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Busy writes IsEnabled directly, so clearing it sets IsEnabled to true no matter what
        // IsEnabled was before Busy became true.
        if (d is UIElement element) element.IsEnabled = !(bool)e.NewValue;
    }
}
