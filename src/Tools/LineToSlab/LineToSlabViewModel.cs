/*
 * Feeds the line to slab dialog by listing the project's floor types by name and preselecting the
 * first type and a level, each null when the project has none.
 */
using Autodesk.Revit.DB;
using TaldaTix.Language;
using System.Collections.Generic;
using System.Linq;

namespace TaldaTix.Tools.LineToSlab
{
    public class LineToSlabViewModel : LineToViewModelBase<frmLineToSlab>
    {
        public List<FloorType> FloorTypes { get; set; }

        public LineToSlabViewModel(Document doc) : base(doc)
        {
            FloorTypes = new FilteredElementCollector(doc).OfClass(typeof(FloorType)).Cast<FloorType>().OrderBy(x => x.Name).ToList();
            SelectedFloorType = FloorTypes.FirstOrDefault();
            // Levels come from the base class sorted by elevation, so this is the lowest one.
            SelectedLevel = Levels.FirstOrDefault();
        }

        private FloorType selectedFloorType;
        public FloorType SelectedFloorType
        {
            get { return selectedFloorType; }
            set
            {
                selectedFloorType = value;
                OnPropertyChanged();
            }
        }

        private Level selectedLevel;
        public Level SelectedLevel
        {
            get { return selectedLevel; }
            set
            {
                selectedLevel = value;
                OnPropertyChanged();
            }
        }
    }
}
