/*
 * Gallery window that lists every MockupCatalog entry in a view grouped first by tab and then by
 * group, with the first entry selected at start. Each selection fills in the title, description
 * and notes, and shows a flag when the entry is not migrated. It also puts a newly created control
 * for that mock-up into the preview, so each selection builds a fresh instance.
 */
using System.Windows.Controls;
using System.Windows.Data;
using TaldaTix.Controls;

namespace TaldaTix.Tools.MockupUI.View;

/// <summary>The mock-ups of MockupCatalog by tab and group; the selected one is shown with its notes.</summary>
public partial class frmMockupGallery : BsWindow
{
    public frmMockupGallery()
    {
        InitializeComponent();

        var view = new ListCollectionView((System.Collections.IList)MockupCatalog.All);
        view.GroupDescriptions.Add(new PropertyGroupDescription(nameof(MockupEntry.Tab)));
        view.GroupDescriptions.Add(new PropertyGroupDescription(nameof(MockupEntry.Group)));
        EntryList.ItemsSource = view;
        EntryList.SelectedIndex = 0;
    }

    private void EntryList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (EntryList.SelectedItem is not MockupEntry entry)
            return;

        EntryTitle.Text = entry.Title;
        EntryDescription.Text = entry.Description;
        EntryMigrated.Visibility = entry.Migrated ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
        EntryNotes.ItemsSource = entry.Notes;
        Preview.Content = entry.Create();
    }
}
