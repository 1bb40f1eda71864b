/*
 * Asks the user how to choose elements and records the answer as an ElementSelectionMode. The
 * constructor builds the localized question and selection text, preselects a mode, and makes the
 * matching button the default and focused one. Each button click stores its mode and closes the
 * dialog with a true result, so callers read SelectedMode after ShowDialog.
 */
using TaldaTix.Controls;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Language;
using TaldaTix.Models.Language.Tool_Form;
using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.ElementSelection
{
    public partial class frmElementSelection : BsWindow
    {
        private readonly ElementSelectionFormModel strings = LanguageModel.Instance.ToolForm.ElementSelectionForm;
        private readonly string question;
        private readonly string selectedDescription;
        private readonly bool hasSelection;
        private ElementSelectionMode selectedMode;

        public ElementSelectionFormModel Strings => strings;

        public string Question => question;

        public string SelectedDescription => selectedDescription;

        public bool HasSelection => hasSelection;

        public ElementSelectionMode SelectedMode
        {
            get => selectedMode;
            private set => selectedMode = value;
        }

        public frmElementSelection(string elementsLabel, ElementSelectionMode lastMode, int selectedCount)
        {
            Title = Strings.Name;
            question = string.Format(Strings.Content, elementsLabel);
            hasSelection = selectedCount > 0;
            selectedDescription = hasSelection ? string.Format(Strings.SelectedDescription, selectedCount, elementsLabel) : string.Format(Strings.SelectedEmptyDescription, elementsLabel);
            // A current selection makes Selected the preselected mode; with none, the last mode is
            // reused, so a count of 0 with lastMode Pick gives Pick.
            SelectedMode = hasSelection ? ElementSelectionMode.Selected : lastMode;
            InitializeComponent();
            DataContext = this;
            // Modes other than Selected, Pick and ActiveView fall through to the rectangle button.
            var defaultButton = SelectedMode == ElementSelectionMode.Selected ? btnSelected : SelectedMode == ElementSelectionMode.Pick ? btnPick : SelectedMode == ElementSelectionMode.ActiveView ? btnActiveView : btnRectangle;
            defaultButton.IsDefault = true;
            // Focusing on Loaded lets Enter act on the preselected button as soon as the window
            // appears.
            Loaded += (_, _) => defaultButton.Focus();
        }

        private void BtnSelected_Click(object sender, RoutedEventArgs e) => SelectAndClose(ElementSelectionMode.Selected);

        private void BtnPick_Click(object sender, RoutedEventArgs e) => SelectAndClose(ElementSelectionMode.Pick);

        private void BtnRectangle_Click(object sender, RoutedEventArgs e) => SelectAndClose(ElementSelectionMode.Rectangle);

        private void BtnActiveView_Click(object sender, RoutedEventArgs e) => SelectAndClose(ElementSelectionMode.ActiveView);

        private void SelectAndClose(ElementSelectionMode mode)
        {
            SelectedMode = mode;
            // A true DialogResult tells the caller that a mode was chosen; closing the window any
            // other way leaves it not true.
            DialogResult = true;
            Close();
        }
    }
}
