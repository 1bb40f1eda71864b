/*
 * Backs a layer-selection dialog: the caller supplies the layers, confirming sets the dialog
 * result to true, the check-all command copies CheckAll onto every layer, and the multiple-check
 * command applies a supplied flag to a supplied subset.
 */
using TaldaTix.Language;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.CadToLine
{
	public class CadToLineViewModel : Models.MVVM.BaseViewModel
	{
		private System.Windows.Input.ICommand _createCommand;
		private System.Windows.Input.ICommand _checkAllCommand;
		private System.Windows.Input.ICommand _checkMultipleCommand;
		private ObservableCollection<LayerModel> _listLayer;
		private bool _checkAll;
		public System.Windows.Input.ICommand CreateCommand { get => _createCommand; set => _createCommand = value; }
		public System.Windows.Input.ICommand CheckAllCommand { get => _checkAllCommand; set => _checkAllCommand = value; }
		public System.Windows.Input.ICommand CheckMultipleCommand { get => _checkMultipleCommand; set => _checkMultipleCommand = value; }
		public ObservableCollection<LayerModel> ListLayer { get => _listLayer; set => _listLayer = value; }
		/// <summary>
		/// Raises change notification so a bound check-all control updates; setting it changes no
		/// layer by itself.
		/// </summary>
		public bool CheckAll
		{ 
			get => _checkAll; 
			set 
			{ 
				_checkAll = value;
				OnPropertyChanged(nameof(CheckAll));
			} 
		}

		private string _commandButton = LanguageModel.Instance.ToolForm.LineFromCadForm.CommandButton;
		public string CommandButton { get => _commandButton; set => _commandButton = value; }

		public CadToLineViewModel(ObservableCollection<LayerModel> _listLayer)
		{
			CreateCommand = new Models.MVVM.RelayCommand<frmCadToLine>(Create);
			CheckAllCommand = new Models.MVVM.RelayCommand<frmCadToLine>(window => Check());
			CheckMultipleCommand = new RelayCommand(CheckMultiple);
			this.ListLayer = _listLayer;
		}

		/// <summary>
		/// Marks the dialog as confirmed before closing, so a ShowDialog caller gets true.
		/// </summary>
		private void Create(frmCadToLine window)
		{
			window.DialogResult = true;
			window.Close();
		}

		/// <summary>
		/// Reads CheckAll as it stands when the command runs; the window argument is ignored, and
		/// an empty list changes nothing.
		/// </summary>
		private void Check()
		{
			if (CheckAll)
			{
				foreach (var layer in ListLayer)
				{
					layer.Check = true;
				};
			}
			else
			{
				foreach (var layer in ListLayer)
				{
					layer.Check = false;
				};
			}
		}

		/// <summary>
		/// Expects an object array with a list of LayerModel at index 0 and a bool at index 1, e.g.
		/// {selected rows, false} unchecks only those rows; any other shape throws on the casts.
		/// </summary>
		private void CheckMultiple(object obj)
		{
			var _objects = (object[])obj;
			var _listLayer = ((System.Collections.IList)_objects[0]).Cast<LayerModel>();
			bool _check = (bool)_objects[1];
			foreach (var layer in _listLayer)
			{
				if (_check)
					layer.Check = true;
				else layer.Check = false;
			}
		}


	}
}
