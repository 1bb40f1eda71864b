/*
 * Code-behind for the converter window, which binds to the view model and keeps the host document
 * to pass to it. When the convert button is clicked, it runs the conversion and shows the result
 * as a success or warning dialog.
 */
using System;
using System.Windows;
using TaldaTix.Controls;
using TaldaTix.Tools.FamilyConvertor;
using HelixToolkit.Wpf;

namespace TaldaTix.Tools.FamilyConvertor
{
    public partial class frmFamilyConvertor : BsWindow
    {
        private readonly FamilyConvertorViewModel viewModel;
        private Autodesk.Revit.DB.Document hostDocument;

        public frmFamilyConvertor(FamilyConvertorViewModel viewModel, Autodesk.Revit.DB.Document hostDoc)
        {
            InitializeComponent();
            this.viewModel = viewModel;
            hostDocument = hostDoc;
            DataContext = this.viewModel;
        }

        private void ConvertButton_Click(object sender, RoutedEventArgs e)
        {
            // Runs synchronously on the UI thread, and Convert reports failures through its result
            // instead of throwing.
            var result = viewModel.Convert(hostDocument);

            if (result.Success)
                BsDialog.Show(result.Message, "Model Converter v3.1", BsTone.Ok);
            else
                BsDialog.Warn(result.Message, "Model Converter v3.1");
        }
    }
}
