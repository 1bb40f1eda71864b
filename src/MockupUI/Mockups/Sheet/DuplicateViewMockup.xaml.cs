/*
 * Builds a fixed list of five view rows, binds them to the grid, and, once the control has loaded,
 * selects the rows whose On flag is set.
 */
using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Sheet;

/// <summary>Duplicate View — a grid of views with the marked rows pre-selected.</summary>
public partial class DuplicateViewMockup : UserControl
{
    private sealed class Item
    {
        public Item(string number, string name, bool on)
        {
            Number = number;
            Name = name;
            On = on;
        }

        public bool On { get; set; }
        public string Number { get; set; }
        public string Name { get; set; }
    }

    public DuplicateViewMockup()
    {
        InitializeComponent();
        var items = new[]
        {
            new Item("A1.01", "First Floor Plan", false),
            new Item("A1.02", "Second Floor Plan", true),
            new Item("A1.03", "Roof Plan", false),
            new Item("A2.01", "Building Sections", true),
            new Item("A2.02", "Wall Sections", false),
        };
        Grid.ItemsSource = items;
        // pre-select the rows marked On
        Loaded += (s, e) =>
        {
            // Clearing first leaves exactly the rows with On set selected (A1.02 and A2.01), even
            // if the grid already held a selection.
            Grid.SelectedItems.Clear();
            foreach (var it in items)
                if (it.On) Grid.SelectedItems.Add(it);
        };
    }
}
