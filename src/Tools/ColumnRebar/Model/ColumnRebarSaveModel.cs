/*
 * Groups the main-bar, stirrup and visibility view models under one object with settable
 * properties and holds no logic of its own.
 */
using TaldaTix.Models.MVVM;
using TaldaTix.Tools.FramingRebar.ViewModel;

namespace TaldaTix.Tools.ColumnRebar.Model
{
    public class ColumnRebarSaveModel
    {
        public MainRebarViewModel MainRebarViewModel { get; set; }
        public StirrupRebarViewModel StirrupRebarViewModel { get; set; }
        public TaldaTix.Tools.FramingRebar.ViewModel.VisibilityViewSettingsModel VisibilityViewSettingsModel { get; set; }
    }
}
