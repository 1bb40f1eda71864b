/*
 * Holds a list of LayerModel objects and one separate current LayerModel, through plain properties
 * that check neither value.
 */
using System.Collections.Generic;

namespace TaldaTix.Tools.CadToLine
{
	public class MultipleSelectedLayerModel
	{
		private List<LayerModel> _listSelectedLayer;
		private LayerModel _currentSelectedLayer;
		/// <summary>
		/// The setter keeps the caller's list reference, so later changes to that list show through
		/// here.
		/// </summary>
		public List<LayerModel>  listSelectedLayer { get => _listSelectedLayer; set => _listSelectedLayer = value; }
		public LayerModel currentSelectedLayer { get => _currentSelectedLayer; set => _currentSelectedLayer = value; }
	}
}
