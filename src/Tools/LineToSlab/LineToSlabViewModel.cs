using Autodesk.Revit.DB;
using TaldaTix.Language;
using TaldaTix.Models.MVVM;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace TaldaTix.Tools.LineToSlab
{
    public class LineToSlabViewModel : BaseViewModel
    {
        public ICommand CreateCommand { get; set; }
        public List<FloorType> FloorTypes { get; set; }
        public List<Level> Levels { get; set; }

        public LineToSlabViewModel(Document doc)
        {
            CreateCommand = new RelayCommand<frmLineToSlab>(Create);
            FloorTypes = new FilteredElementCollector(doc).OfClass(typeof(FloorType)).Cast<FloorType>().OrderBy(x => x.Name).ToList();
            Levels = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().OrderBy(x => x.Elevation).ToList();
            SelectedFloorType = FloorTypes.FirstOrDefault();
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

        private double offsetFromBase;
        public double OffsetFromBase
        {
            get { return offsetFromBase; }
            set
            {
                offsetFromBase = value;
                OnPropertyChanged();
            }
        }

        private double tolerance = 10;
        public double Tolerance
        {
            get { return tolerance; }
            set
            {
                tolerance = value;
                OnPropertyChanged();
            }
        }

        void Create(frmLineToSlab window)
        {
            window.DialogResult = true;
            window.Close();
        }
    }
}
