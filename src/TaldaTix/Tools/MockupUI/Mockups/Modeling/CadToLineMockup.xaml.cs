/*
 * Lists six Element rows in Table and preselects the rows whose On flag is true.
 */
using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.MockupUI.Mockups.Modeling;

public partial class CadToLineMockup : UserControl
{
    public CadToLineMockup()
    {
        InitializeComponent();

        var elements = new Element[]
        {
            new(BimLanguage.mjn(), true),
            new(BimLanguage.mjo(), true),
            new(BimLanguage.mjp(), false),
            new(BimLanguage.mjq(), false),
            new(BimLanguage.mjr(), false),
            new(BimLanguage.mjs(), false)
        };

        Table.ItemsSource = elements;

        // Selection waits for Loaded, after ItemsSource has produced the rows, so the two elements
        // marked On start selected and the other four do not.
        Loaded += (_, _) =>
        {
            Table.SelectedItems.Clear();

            foreach (var element in elements)
                if (element.On)
                    Table.SelectedItems.Add(element);
        };
    }

    private sealed class Element(string name, bool on)
    {
        public bool On { get; } = on;
        public string Name { get; } = name;
    }
}
