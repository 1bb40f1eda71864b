/*
 * Hosts the layer-selection dialog, setting a localized title and making the supplied view model
 * the DataContext so the view binds its commands and layer list.
 */
using TaldaTix.Controls;
using TaldaTix.Language;
using System.Windows;

namespace TaldaTix.Tools.CadToLine
{
	/// <summary>
	/// Interaction logic for frmCadToLine.xaml
	/// </summary>
	public partial class frmCadToLine : BsWindow
	{
		public CadToLineViewModel viewModel;
		public frmCadToLine(CadToLineViewModel _viewModel)
		{
			InitializeComponent();
			this.Title = LanguageModel.Instance.ToolForm.LineFromCadForm.Name;

			viewModel = _viewModel;
			this.DataContext = viewModel;
		}
	}
}
