using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Controls;
using System.Collections.Generic;
using System.Windows;

namespace TaldaTix.Tools.CopyParameter
{
    /// <summary>
    /// Modeless window: choose the source and the target parameter; Copy writes the one into the other on the selected elements.
    /// </summary>
    public partial class frmCopyParameterNew : BsWindow
    {
        public CopyParameterViewModel viewModel;

        public frmCopyParameterNew(Document doc, List<Element> selectedElems)
        {
            InitializeComponent();
            var handler = new CopyParameterHandler();
            this.viewModel = new CopyParameterViewModel(selectedElems, handler, ExternalEvent.Create(handler));
            this.Title = this.viewModel.Strings.Name;
            DataContext = this.viewModel;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
