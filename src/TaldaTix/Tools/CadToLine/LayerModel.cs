/*
 * Pairs one Revit GraphicsStyle, used as a CAD layer, with a Check flag that starts true and
 * notifies bindings when changed.
 */
using Autodesk.Revit.DB;
using TaldaTix.Models.MVVM;

namespace TaldaTix.Tools.CadToLine
{
	public class LayerModel : BaseViewModel
	{
		private bool _check = true;
		private GraphicsStyle _gs;
		public bool Check
		{
			get => _check;
			set
			{
				_check = value;
				OnPropertyChanged(nameof(Check));
			}
		}
		public GraphicsStyle CadLayer { get => _gs; set => _gs = value; }
	}
}
