/*
 * Code-behind for the colour-by-parameter window, linking its view model to the Revit external
 * event. ApplyColors, called back from the view model's Apply, gathers elements in the active view
 * that carry the chosen parameter. It takes a Guid or Definition key from the first one and hands
 * everything to the handler before raising the event. The apply button's click handler instead
 * queues a document-wide clear of colour overrides and closes the window. The remaining handlers
 * edit a group's colour or the colour mode.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TaldaTix.Models;
using static TaldaTix.Controls.BsDialog;
using Language = TaldaTix.Language;

namespace TaldaTix.Tools.ColorByParameter
{
    public partial class frmColorByParameter : Controls.BsWindow
    {
        private UIDocument _uidoc;
        private ColorByParameterHandler _handler;
        private ExternalEvent _externalEvent;

        public frmColorByParameter(UIDocument uidoc, ColorByParameterHandler handler, ExternalEvent externalEvent)
        {
            // The window creates its own view model, which also restores the saved parameter name.
            Title = TaldaTix.Language.LanguageModel.Instance.ToolForm.ColorByParameterForm.Name;

            InitializeComponent();
            DataContext = new TaldaTix.Tools.ColorByParameter.ColorByParameterViewModel();
            _uidoc = uidoc;
            _handler = handler;
            _externalEvent = externalEvent;
        }

        /// <summary>
        /// Queues the handler's ClearColors as its one-shot action so it runs in the Revit API
        /// context on the next Execute; the window closes without waiting for it.
        /// </summary>
        private void ApplyCommand_Click(object sender, RoutedEventArgs e)
        {
            if(_handler!=null)
                _handler.SetAction(ClearColors);
            _externalEvent?.Raise();
            Close();
        }

        private void SelectColorButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.Button btn)
            {
                // Each colour button carries its group in Tag; buttons without one are ignored.
                var group = btn.Tag as ColorGroupModel;
                if (group != null)
                {
                    var colorDialog = new System.Windows.Forms.ColorDialog();
                    // Converts from the WPF colour to the WinForms one and back again, keeping
                    // alpha. Cancelling the dialog leaves the colour unchanged.
                    colorDialog.Color = System.Drawing.Color.FromArgb(group.SelectedColor.A, group.SelectedColor.R, group.SelectedColor.G, group.SelectedColor.B);
                    colorDialog.FullOpen = true;
                    
                    if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        group.SelectedColor = System.Windows.Media.Color.FromArgb(
                            colorDialog.Color.A, 
                            colorDialog.Color.R, 
                            colorDialog.Color.G, 
                            colorDialog.Color.B);
                    }
                }
            }
        }

        private void ColorModeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is System.Windows.Controls.ComboBox combo && combo.SelectedItem is ComboBoxItem item)
            {
                var viewModel = DataContext as ColorByParameterViewModel;
                if (viewModel != null && item.Tag is string tagValue)
                {
                    // Tag strings must match ColorMode names, and unknown tags leave the mode as
                    // it was. Colours are only regenerated later by ApplyColorMode.
                    if (Enum.TryParse<ColorMode>(tagValue, out ColorMode mode))
                    {
                        viewModel.SelectedColorMode = mode;
                    }
                }
            }
        }

        public void ApplyColors()
        {
            var viewModel = DataContext as ColorByParameterViewModel;
            if (viewModel == null || viewModel.ColorGroups.Count == 0)
            {
                return;
            }
            var selectedGroups = viewModel.ColorGroups.Where(a => a.IsSelected).ToList();
            // With no element in the active view carrying this parameter name, the method returns
            // without raising the event.
            var collector = new FilteredElementCollector(_uidoc.Document, _uidoc.ActiveView.Id).WhereElementIsNotElementType().Where(a => a.LookupParameter(ColorByParameter.parameterName) != null).ToList();
            if (collector.Count > 0)
            {
                var firstElement = collector[0];
                var firstParam = firstElement.LookupParameter(ColorByParameter.parameterName);
                object targetParameterGuid = null;
                // Reading Parameter.GUID throws for parameters that are not shared, and then the
                // Definition is used as the key. The key comes from the first element alone.
                try
                {
                    targetParameterGuid = firstParam.GUID; 
                }
                catch
                {
                        targetParameterGuid = firstParam.Definition;
                }

                _handler.SetColorData(selectedGroups, collector, ColorByParameter.parameterName, targetParameterGuid, viewModel);
                // Raising only queues the work. Execute runs later when Revit allows API access,
                // and it returns without changes if no group is selected.
                _externalEvent.Raise();
            }
        }

        private void ClearColors(UIApplication a)
        {
            _handler.ClearColors(a);
        }
    }
}
